#pragma warning disable 1591

namespace ontheroad {
    
    
    /// <summary>
    /// MainPage
    /// </summary>
    public partial class MainPage : Microsoft.Phone.Controls.PhoneApplicationPage {
        #pragma warning disable 0169
        internal Microsoft.Phone.Shell.ApplicationBarIconButton helpbut;
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.Button congestionbut;
        internal System.Windows.Controls.Button cctvbut;
        internal System.Windows.Controls.Button intsignbut;
        internal System.Windows.Controls.Button newsbut;
        internal System.Windows.Controls.Button directionbut;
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ontheroad;component/MainPage.xaml", System.UriKind.Relative));
            this.helpbut = ((Microsoft.Phone.Shell.ApplicationBarIconButton)(this.FindName("helpbut")));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.congestionbut = ((System.Windows.Controls.Button)(this.FindName("congestionbut")));
            this.cctvbut = ((System.Windows.Controls.Button)(this.FindName("cctvbut")));
            this.intsignbut = ((System.Windows.Controls.Button)(this.FindName("intsignbut")));
            this.newsbut = ((System.Windows.Controls.Button)(this.FindName("newsbut")));
            this.directionbut = ((System.Windows.Controls.Button)(this.FindName("directionbut")));
            this.waitScr = ((System.Windows.Controls.Grid)(this.FindName("waitScr")));
        }
    }
}

#pragma warning restore 1591
