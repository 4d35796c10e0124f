/*
 * Lets the user name a new direction through an input prompt, and shows the confirmed name in
 * directionnametxt. The add button asks for confirmation, and on OK it only navigates back. No
 * direction is stored in this page's shown code.
 */
using System;
using System.Windows;
using System.Windows.Controls;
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
            // The Completed handler shows the confirmed name as the direction's name.
            popup.Completed += new EventHandler<Coding4Fun.Phone.Controls.PopUpEventArgs<string, Coding4Fun.Phone.Controls.PopUpResult>>(newdirection_Completed);
            popup.Title = "create new direction";
            popup.Message = "please, enter the direction name.";
            popup.Show();
        }
        void newdirection_Completed(object sender, Coding4Fun.Phone.Controls.PopUpEventArgs<string, Coding4Fun.Phone.Controls.PopUpResult> e)
        {
            // Only OK copies the entered text, and dismissing the prompt leaves the name
            // unchanged.
            if (e.PopUpResult == Coding4Fun.Phone.Controls.PopUpResult.Ok) directionnametxt.Text = e.Result;
        }

        private void addbut_Click(object sender, RoutedEventArgs e)
        {
            // The confirm box has an empty message, and Cancel keeps the user on this page.
            MessageBoxResult messageBoxResult = MessageBox.Show("", "Confirm ?", MessageBoxButton.OKCancel);
            if (messageBoxResult == MessageBoxResult.OK)
            {
                NavigationService.GoBack();
            }
        }
    }
}
