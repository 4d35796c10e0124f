#pragma warning disable 1591

namespace ontheroad {
    
    
    /// <summary>
    /// about
    /// </summary>
    public partial class about : Microsoft.Phone.Controls.PhoneApplicationPage {
        #pragma warning disable 0169
        internal System.Windows.Controls.Grid LayoutRoot;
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ontheroad;component/about.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
        }
    }
}

#pragma warning restore 1591
