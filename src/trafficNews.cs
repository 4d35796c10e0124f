/*
 * Holds one traffic news item: title, description, start and end times, location, location type
 * and source. Each is a plain get/set property over a private field. Nothing checks that endTime
 * is later than startTime or that the strings are non-null.
 */
using System;
using System.Windows;

using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;


using System.Security.Cryptography;

using System.Windows.Controls;

using Coding4Fun.Phone.Controls;



namespace ontheroad
{
    public class trafficNews
    {
        private string _title;
        private string _description;
        private DateTime _startTime;
        private DateTime _endTime;
        private string _location;
        private string _loctype;
        private string _source;

        public string title
        {
            get { return _title; }
            set { _title = value; }
        }
        public string description
        {
            get { return _description; }
            set { _description = value; }
        }
        /// <summary>
        /// An unset time reads as DateTime.MinValue.
        /// </summary>
        public DateTime startTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }
        public DateTime endTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }
        public string location
        {
            get { return _location; }
            set { _location = value; }
        }

        /// <summary>
        /// Stored as free text; no set of allowed values is enforced here.
        /// </summary>
        public string loctype
        {
            get { return _loctype; }
            set { _loctype = value; }
        }
        public string source
        {
            get { return _source; }
            set { _source = value; }
        }
    }  
}
