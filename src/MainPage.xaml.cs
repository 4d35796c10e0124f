/*
 * Shows the app's home page: as it is built, it creates the shared App.traf object and starts an
 * asynchronous download of its requestrd address. When that download completes, the returned text
 * goes to App.traf.getsessionkey. The other pages put App.traf.sessionkey and App.traf.appid into
 * their request URLs, so they rely on this step having run. Each button handler only navigates to
 * another page by its relative path.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.IO.IsolatedStorage;

using System.Net;

namespace ontheroad
{
    public partial class MainPage : PhoneApplicationPage
    {
        // Constructor
        public MainPage()
        {
            InitializeComponent();
            WebClient wcf = new WebClient();

            // App.traf is assigned before the download starts, so the completion handler and later
            // pages find it already set.
            App.traf = new Traffy();
            wcf.DownloadStringAsync(App.traf.requestrd);
            wcf.DownloadStringCompleted += new DownloadStringCompletedEventHandler(wcf_DownloadStringCompleted);
           
        }

        void wcf_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            // The wait screen is hidden before the result is read, whether the download succeeded
            // or not.
            waitScr.Visibility = Visibility.Collapsed;
            try
            {
                // Reading e.Result throws when the download failed, wrapping the WebException. Either
                // failure path shows a message and leaves the page.
                App.traf.getsessionkey(e.Result);
            }
            catch (System.Reflection.TargetInvocationException ex) when (ex.InnerException is WebException)
            {
                MessageBox.Show("Please check your internet connection."); 
                NavigationService.GoBack();
            }
            catch (Exception)
            {
                MessageBox.Show("Server connection failed, Please wait a minute and try again.");
                NavigationService.GoBack();
            }
        }

        #region click_to_open_other_page
        /// <summary>
        /// Each handler below navigates to a page by relative URI with no query string, so the
        /// target page loads its own data.
        /// </summary>
        private void helpbut_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/about.xaml", UriKind.Relative));
        }

        private void congestionbut_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/trfCongestion.xaml", UriKind.Relative));
        }

        private void cctvbut_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/cctvlist.xaml", UriKind.Relative));
        }

        private void intsignbut_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/intsignlist.xaml", UriKind.Relative));
        }

        private void newsbut_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/trfNews.xaml", UriKind.Relative));
        }

        private void directionbut_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/mydirection.xaml", UriKind.Relative));
        }

        #endregion

    }
}
