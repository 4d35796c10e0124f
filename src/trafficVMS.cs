/*
 * Holds one VMS entry: its number, English and Thai names, and URL. Each is stored exactly as
 * given through a plain get/set property, and unset values stay null.
 */
using System.Windows.Controls;

namespace ontheroad
{
    public class trafficVMS
    {
        private string _vmsNo;
        private string _vmsName;
        private string _vmsThaiName;
        private string _vmsUrl;

        public string vmsNo
        {
            get { return _vmsNo; }
            set { _vmsNo = value; }
        }
        public string vmsName
        {
            get { return _vmsName; }
            set { _vmsName = value; }
        }
        public string vmsThaiName
        {
            get { return _vmsThaiName; }
            set { _vmsThaiName = value; }
        }
        public string vmsUrl
        {
            get { return _vmsUrl; }
            set { _vmsUrl = value; }
        }
    }  
}
