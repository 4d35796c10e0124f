#pragma warning disable 1591

namespace ontheroad {
    
    
    /// <summary>
    /// intsignlist
    /// </summary>
    public partial class intsignlist : Microsoft.Phone.Controls.PhoneApplicationPage {
        #pragma warning disable 0169
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.TextBox searchintsigntxtbox;
        internal System.Windows.Controls.Button searchintsignbut;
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ontheroad;component/intsignlist.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.searchintsigntxtbox = ((System.Windows.Controls.TextBox)(this.FindName("searchintsigntxtbox")));
            this.searchintsignbut = ((System.Windows.Controls.Button)(this.FindName("searchintsignbut")));
            this.cctvlistbox = ((System.Windows.Controls.ListBox)(this.FindName("cctvlistbox")));
            this.noticeMsgFav = ((System.Windows.Controls.Canvas)(this.FindName("noticeMsgFav")));
            this.cctvfavlistbox = ((System.Windows.Controls.ListBox)(this.FindName("cctvfavlistbox")));
            this.waitScr = ((System.Windows.Controls.Grid)(this.FindName("waitScr")));
        }
    }
}

#pragma warning restore 1591
