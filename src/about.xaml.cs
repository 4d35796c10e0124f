/*
 * Builds the about page, whose constructor just loads its view.
 */
using Microsoft.Phone.Controls;

namespace ontheroad {
        public partial class about : PhoneApplicationPage
        {
            public about()
            {
                // LayoutRoot stays null until this runs.
                InitializeComponent();
            }
        }
}
