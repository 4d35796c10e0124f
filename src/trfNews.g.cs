#pragma warning disable 1591

namespace ontheroad {
    
    
    /// <summary>
    /// trfNews
    /// </summary>
    public partial class trfNews : Microsoft.Phone.Controls.PhoneApplicationPage {
        #pragma warning disable 0169
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.TextBox searchwheretxtbox;
        internal System.Windows.Controls.Button searchwherebut;
        internal System.Windows.Controls.Canvas noticeMsgNotFound;
        internal System.Windows.Controls.ListBox trafficnewslistbox;
        internal System.Windows.Controls.Grid waitScr;
        #pragma warning restore 0169
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ontheroad;component/trfNews.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.searchwheretxtbox = ((System.Windows.Controls.TextBox)(this.FindName("searchwheretxtbox")));
            this.searchwherebut = ((System.Windows.Controls.Button)(this.FindName("searchwherebut")));
            this.noticeMsgNotFound = ((System.Windows.Controls.Canvas)(this.FindName("noticeMsgNotFound")));
            this.trafficnewslistbox = ((System.Windows.Controls.ListBox)(this.FindName("trafficnewslistbox")));
            this.waitScr = ((System.Windows.Controls.Grid)(this.FindName("waitScr")));
        }
    }
}

#pragma warning restore 1591
