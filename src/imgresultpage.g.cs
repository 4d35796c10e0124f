#pragma warning disable 1591

namespace ontheroad {
    
    
    /// <summary>
    /// imgresultpage
    /// </summary>
    public partial class imgresultpage : Microsoft.Phone.Controls.PhoneApplicationPage {
        #pragma warning disable 0169
        internal Microsoft.Phone.Shell.ApplicationBarIconButton addtofavbut;
        internal Microsoft.Phone.Shell.ApplicationBarIconButton refreshBtn;
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.TextBlock typetitletxt;
        internal System.Windows.Controls.TextBlock titletxt;
        internal System.Windows.Controls.ListBox imgresultlistbox;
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ontheroad;component/imgresultpage.xaml", System.UriKind.Relative));
            this.addtofavbut = ((Microsoft.Phone.Shell.ApplicationBarIconButton)(this.FindName("addtofavbut")));
            this.refreshBtn = ((Microsoft.Phone.Shell.ApplicationBarIconButton)(this.FindName("refreshBtn")));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.typetitletxt = ((System.Windows.Controls.TextBlock)(this.FindName("typetitletxt")));
            this.titletxt = ((System.Windows.Controls.TextBlock)(this.FindName("titletxt")));
            this.imgresultlistbox = ((System.Windows.Controls.ListBox)(this.FindName("imgresultlistbox")));
            this.waitScr = ((System.Windows.Controls.Grid)(this.FindName("waitScr")));
        }
    }
}

#pragma warning restore 1591
