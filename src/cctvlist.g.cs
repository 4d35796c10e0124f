#pragma warning disable 1591

namespace ontheroad {
    
    
    /// <summary>
    /// cctvlist
    /// </summary>
    public partial class cctvlist : Microsoft.Phone.Controls.PhoneApplicationPage {
        #pragma warning disable 0169
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.TextBox searchcctvtxtbox;
        internal System.Windows.Controls.Button searchcctvbut;
        internal System.Windows.Controls.ListBox cctvlistbox;
        internal System.Windows.Controls.Canvas noticeMsgFav;
        internal System.Windows.Controls.ListBox cctvfavlistbox;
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ontheroad;component/cctvlist.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.searchcctvtxtbox = ((System.Windows.Controls.TextBox)(this.FindName("searchcctvtxtbox")));
            this.searchcctvbut = ((System.Windows.Controls.Button)(this.FindName("searchcctvbut")));
            this.cctvlistbox = ((System.Windows.Controls.ListBox)(this.FindName("cctvlistbox")));
            this.noticeMsgFav = ((System.Windows.Controls.Canvas)(this.FindName("noticeMsgFav")));
            this.cctvfavlistbox = ((System.Windows.Controls.ListBox)(this.FindName("cctvfavlistbox")));
            this.waitScr = ((System.Windows.Controls.Grid)(this.FindName("waitScr")));
        }
    }
}

#pragma warning restore 1591
