/*
 * Shows traffic incidents reported over the previous day, with a search by location. Building the
 * page starts a download of the incident XML for a one-day range. When it completes, each entry is
 * read by position into a trafficNews object, and the list is bound and the wait screen hidden. If
 * the download fails, a message is shown and the page navigates back. Search filters the
 * downloaded linkList without a new request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.Xml.Linq;

namespace ontheroad
{
    public partial class trfNews : PhoneApplicationPage
    {
        /// <summary>
        /// Holds every parsed incident. It stays empty until the download completes, and search
        /// reads it without changing it.
        /// </summary>
        private List<trafficNews> linkList;

        public trfNews()
        {
            InitializeComponent();
            getIncident();
        }


        #region interactive

        private void searchwherebut_Click(object sender, RoutedEventArgs e)
        {
            setSearchIncident();
        }

        /// <summary>
        /// Keeps incidents whose location contains the text, case-sensitively; empty text matches
        /// all. Unlike the sign page, an empty result still replaces the list and shows the
        /// not-found notice.
        /// </summary>
        private void setSearchIncident(){
            string searchText = searchwheretxtbox.Text;
            List<trafficNews> linkList2 = new List<trafficNews>();
            for (int i = 0; i < linkList.Count; i++)
            {
                if (linkList[i].location.Contains(searchText))
                    linkList2.Add(linkList[i]);
            }

            if (linkList2.Count == 0) noticeMsgNotFound.Visibility = Visibility.Visible;
            else noticeMsgNotFound.Visibility = Visibility.Collapsed;

            trafficnewslistbox.ItemsSource = linkList2;
        }
        #endregion
        #region load data
        public void getIncident()
        {
            WebClient downloader = new WebClient();
            linkList = new List<trafficNews>();
            // from is yesterday at midnight and to is today at midnight, local time, so the range
            // covers the previous calendar day. Both are formatted with DateTime's default format
            // for the invariant culture, whatever the phone's culture.
            Uri uri = new Uri("http://api.traffy.in.th/apis/apitraffy.php?format=XML&api=getIncident&key=" + App.traf.sessionkey + "&appid=" + App.traf.appid+"&from="+DateTime.Now.Date.AddDays(-1).ToString(System.Globalization.CultureInfo.InvariantCulture)+"&to="+DateTime.Now.Date.ToString(System.Globalization.CultureInfo.InvariantCulture));
            downloader.DownloadStringAsync(uri);
            downloader.DownloadStringCompleted += (s, e) =>
            {
                XElement extracted;
                try
                {
                    extracted = XElement.Parse(e.Result);
                }
                catch (System.Reflection.TargetInvocationException ex) when (ex.InnerException is WebException)
                {
                    MessageBox.Show("Please check your internet connection.");
                    NavigationService.GoBack(); return;
                }
                catch (Exception)
                {
                    MessageBox.Show("Server connection failed, Please wait a minute and try again.");
                    NavigationService.GoBack();
                    return;
                }

                // The root's first child is removed before the loop, so it is never parsed as an
                // incident.
                extracted.FirstNode.Remove();
                while (extracted.FirstNode != null)
                {
                    // Fields come from fixed positions: the title is the second child element and
                    // the description the third. The location is the first attribute of the fourth
                    // child's first child. The source and the start and end times are the third,
                    // fourth and fifth attributes.
                    string title = ((XElement)((XElement)(((XElement)extracted.FirstNode).FirstNode)).NextNode).Value;
                    string source = ((XElement)extracted.FirstNode).FirstAttribute.NextAttribute.NextAttribute.Value;
                    string description = ((XElement)((XElement)(((XElement)((XElement)(((XElement)extracted.FirstNode).FirstNode)).NextNode)).NextNode)).Value;
                    string location = ((XElement)((XElement)(((XElement)((XElement)(((XElement)((XElement)(((XElement)extracted.FirstNode).FirstNode)).NextNode)).NextNode)).NextNode)).FirstNode).FirstAttribute.Value;
                    string starttime = ((XElement)extracted.FirstNode).FirstAttribute.NextAttribute.NextAttribute.NextAttribute.Value;
                    string endtime = ((XElement)extracted.FirstNode).FirstAttribute.NextAttribute.NextAttribute.NextAttribute.NextAttribute.Value;

                    trafficNews newlink = new trafficNews();
                    newlink.title = title;
                    newlink.source = source;
                    newlink.description = description;
                    newlink.location = location;
                    // Convert.ToDateTime parses with the phone's current culture and throws on
                    // text it cannot read.
                    newlink.startTime = Convert.ToDateTime(starttime);
                    newlink.endTime = Convert.ToDateTime(endtime);
                    
                    linkList.Add(newlink);
                    extracted.FirstNode.Remove();
                }

                // An empty day gives a message, but the empty list is still bound and the wait
                // screen is hidden.
                if (linkList.Count == 0)
                    MessageBox.Show("NO information");
                trafficnewslistbox.ItemsSource = linkList;

                waitScr.Visibility = Visibility.Collapsed;
            };
        }
        #endregion
        #region Change Press Enter as Submit
        /// <summary>
        /// Enter in the search box runs the same filter as the search button.
        /// </summary>
        private void searchwheretxtbox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
                setSearchIncident();
        }
        #endregion  
    }
}
