#pragma warning disable 1591

namespace ontheroad {
    
    
    /// <summary>
    /// trfCongestion
    /// </summary>
    public partial class trfCongestion : Microsoft.Phone.Controls.PhoneApplicationPage {
        #pragma warning disable 0169
        /// <summary>
        /// These fields are bound by name from trfCongestion.xaml in InitializeComponent, so
        /// renaming an x:Name there means renaming the field here.
        /// </summary>
        internal Microsoft.Phone.Shell.ApplicationBarIconButton refreshBtn;
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.ListBox favListbox;
        internal System.Windows.Controls.Canvas noticeMsgFav;
        internal Microsoft.Phone.Controls.AutoCompleteBox searchroadtxtbox;
        internal System.Windows.Controls.Button searchroadbut;
        internal System.Windows.Controls.ListBox congestionList;
        internal System.Windows.Controls.Canvas noticeMsgSearch;
        internal System.Windows.Controls.Canvas noticeMsgNotFound;
        internal System.Windows.Controls.Grid waitScr;
        #pragma warning restore 0169
        
        /// <summary>
        /// Makes InitializeComponent load the XAML only once per page instance, even if it is
        /// called again.
        /// </summary>
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/ontheroad;component/trfCongestion.xaml", System.UriKind.Relative));
            this.refreshBtn = ((Microsoft.Phone.Shell.ApplicationBarIconButton)(this.FindName("refreshBtn")));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.favListbox = ((System.Windows.Controls.ListBox)(this.FindName("favListbox")));
            this.noticeMsgFav = ((System.Windows.Controls.Canvas)(this.FindName("noticeMsgFav")));
            this.searchroadtxtbox = ((Microsoft.Phone.Controls.AutoCompleteBox)(this.FindName("searchroadtxtbox")));
            this.searchroadbut = ((System.Windows.Controls.Button)(this.FindName("searchroadbut")));
            this.congestionList = ((System.Windows.Controls.ListBox)(this.FindName("congestionList")));
            this.noticeMsgSearch = ((System.Windows.Controls.Canvas)(this.FindName("noticeMsgSearch")));
            this.noticeMsgNotFound = ((System.Windows.Controls.Canvas)(this.FindName("noticeMsgNotFound")));
            this.waitScr = ((System.Windows.Controls.Grid)(this.FindName("waitScr")));
        }
    }
}

#pragma warning restore 1591
