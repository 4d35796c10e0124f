/*
 * Holds one road link's congestion state: two congestion type strings, a time, a favourite flag
 * and two brushes. The constructor gives each instance its own road object.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ontheroad
{
    public class trafficCongestion
    {
        public loc_line road { get; set; }
        public string congestionType { get; set; }
        public string preCongestionType { get; set; }
        public DateTime timeCongestion { get; set; }
        public bool isFavorite { get; set; }
        public SolidColorBrush statuscolor { get; set; }
        public SolidColorBrush predictStatusColor { get; set; }

        public trafficCongestion()
        {
            road = new loc_line();
        }
    }
     
}
