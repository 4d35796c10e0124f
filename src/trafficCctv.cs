/*
 * Holds one traffic camera entry: its number, English and Thai names, URL, last update time and
 * source. Each is a get/set property over a private backing field. No property validates or
 * converts its value, so null strings stay as assigned.
 */
using System;

using System.Windows.Controls;

namespace ontheroad
{
    public class trafficCctv
    {
        private string _cctvNo;
        private string _cctvName;
        private string _cctvNameThai;
        private string _cctvUrl;
        private DateTime _cctvLastUpdate;
        private string _cctvSource;

        public string cctvNo
        {
            get { return _cctvNo; }
            set { _cctvNo = value; }
        }
        public string cctvName
        {
            get { return _cctvName; }
            set { _cctvName = value; }
        }
        public string cctvNameThai
        {
            get { return _cctvNameThai; }
            set { _cctvNameThai = value; }
        }
        public string cctvUrl
        {
            get { return _cctvUrl; }
            set { _cctvUrl = value; }
        }
        /// <summary>
        /// Reads as DateTime.MinValue until a value is set.
        /// </summary>
        public DateTime cctvLastUpdate
        {
            get { return _cctvLastUpdate; }
            set { _cctvLastUpdate = value; }
        }
        public string cctvSource
        {
            get { return _cctvSource; }
            set { _cctvSource = value; }
        }
    }  
}
