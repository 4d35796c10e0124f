#pragma warning disable 1591

namespace ontheroad {
    
    
    /// <summary>
    /// mydirection
    /// </summary>
    public partial class mydirection : Microsoft.Phone.Controls.PhoneApplicationPage {
        #pragma warning disable 0169
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.TextBlock directionnametxt;
        internal System.Windows.Controls.Button newdirectionbut;
        internal System.Windows.Controls.Button addbut;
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ontheroad;component/mydirection.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.directionnametxt = ((System.Windows.Controls.TextBlock)(this.FindName("directionnametxt")));
            this.newdirectionbut = ((System.Windows.Controls.Button)(this.FindName("newdirectionbut")));
            this.addbut = ((System.Windows.Controls.Button)(this.FindName("addbut")));
        }
    }
}

#pragma warning restore 1591
