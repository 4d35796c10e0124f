using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace ontheroad
{
    public partial class mydirection : PhoneApplicationPage
    {
        public mydirection()
        {
            InitializeComponent();
        }

        private void newdirectionbut_Click(object sender, RoutedEventArgs e)
        {
            var popup = new Coding4Fun.Phone.Controls.InputPrompt();
            // The Completed handler does nothing, so the name entered is discarded.
            popup.Completed += new EventHandler<Coding4Fun.Phone.Controls.PopUpEventArgs<string, Coding4Fun.Phone.Controls.PopUpResult>>(newdirection_Completed);
            popup.Title = "create new direction";
            popup.Message = "please, enter the direction name.";
            popup.Show();
        }
        void newdirection_Completed(object sender, Coding4Fun.Phone.Controls.PopUpEventArgs<string, Coding4Fun.Phone.Controls.PopUpResult> e)
        {
        }

        private void addbut_Click(object sender, RoutedEventArgs e)
        {
            // Confirming only goes back; nothing is saved.
            MessageBoxResult messageBoxResult = MessageBox.Show("", "Confirm ?", MessageBoxButton.OKCancel);
            if (messageBoxResult == MessageBoxResult.OK)
            {
                NavigationService.GoBack();
            }
        }
    }
}
