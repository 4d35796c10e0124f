/*
 * Shows a searchable list of signs and the user's favourites among them, with a delete action for
 * favourites. Building the page starts a download of the sign list as XML; its completion parses
 * every entry into linkList, binds the full list and then calls getFavVMS. getFavVMS reads
 * favourite ids from an isolated storage file, keeps the matching signs and binds them to the
 * favourites list. Deleting a favourite rewrites that file without the id and refreshes the
 * favourites. Search and the view handlers all read the same linkList.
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

using System.IO;
using System.IO.IsolatedStorage;

using System.Xml.Serialization;

using System.Xml;

namespace ontheroad
{
    public partial class intsignlist : PhoneApplicationPage
    {
        /// <summary>
        /// Holds every sign parsed from the download. It stays empty until the download completes
        /// and is filled in place, not replaced.
        /// </summary>
        private List<trafficVMS> linkList;

        public intsignlist()
        {
            InitializeComponent();
            // getVMS assigns an empty linkList before the download starts, so OnNavigatedTo finds
            // an empty list rather than null.
            getVMS();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Runs on each return to this page, so favourites changed on other pages are shown.
            // Until the download has filled linkList, its completion does this and hides the wait
            // screen.
            if (linkList.Count != 0) this.getFavVMS();
        }

        #region Interactivity
        /// <summary>
        /// Finds the display title by comparing each vmsNo with the button's Tag. Equals on the
        /// string only matches when the Tag is an equal string, so an unmatched Tag sends an empty
        /// title. If several match, the last one wins.
        /// </summary>
        private void viewintsignbut_Click(object sender, RoutedEventArgs e)
        {
            string intsigntitle = "";
            Button b = sender as Button;

            foreach (trafficVMS vms in linkList)
            {
                if (vms.vmsNo.Equals(b.Tag))
                    intsigntitle = vms.vmsThaiName;
            }
            // The title is escaped because sign names can contain spaces or characters such as "&"
            // that would break the query string.
            NavigationService.Navigate(new Uri("/imgresultpage.xaml?id="+b.Tag+"&title="+Uri.EscapeDataString(intsigntitle)+"&type=2", UriKind.Relative));

       }

        private void viewfavintsignbut_Click(object sender, RoutedEventArgs e)
        {
            viewintsignbut_Click(sender, e);
        }

        private void searchintsignbut_Click(object sender, RoutedEventArgs e)
        {
            setSearchIntSign();
        }


        /// <summary>
        /// Keeps signs whose English or Thai name contains the text. Contains is case-sensitive,
        /// and empty text matches every sign, which restores the full list. When nothing matches, a
        /// message box is shown and the list keeps its previous contents.
        /// </summary>
        private void setSearchIntSign()
        {
            List<trafficVMS> linkList2 = new List<trafficVMS>();
            string searchText = searchintsigntxtbox.Text;
            for (int i = 0; i < linkList.Count; i++)
            {
                if (linkList[i].vmsName.Contains(searchText) || linkList[i].vmsThaiName.Contains(searchText))
                    linkList2.Add(linkList[i]);
            }

            if (linkList2.Count == 0)
            {
                MessageBox.Show("ไม่พบตำแหน่งของป้ายจราจรอัจฉริยะที่ต้องการ");
            }
            else
            {
                cctvlistbox.ItemsSource = linkList2;
            }


        }
        #endregion

        #region LoadData

        /// <summary>
        /// Favourite ids are read into favlist, then each sign whose vmsNo converts to a matching
        /// integer is kept. A missing file, bad XML or a non-numeric id is swallowed, and favlist
        /// keeps whatever ids were read before the failure.
        /// </summary>
        private void getFavVMS()
        {
            List<int> favlist = new List<int>();
            try
            {
                IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication();
                IsolatedStorageFileStream isoR = isoStore.OpenFile("intsigntest.xaml", FileMode.Open, FileAccess.Read);
                using (StreamReader sR = new StreamReader(isoR))
                {
                    XElement xml = XElement.Parse(sR.ReadToEnd());
                    // Each pass converts and removes the first child, so the loop stops at the
                    // first node that is not an element, or once no children are left.
                    while (xml.FirstNode as XElement != null)
                    {
                        int a = Convert.ToInt32(((XElement)xml.FirstNode).Value);
                        xml.FirstNode.Remove();
                        favlist.Add(a);
                    }

                }

            }
            catch (Exception)
            {

            }

            List<trafficVMS> linkList2 = new List<trafficVMS>();
            for (int i = 0; i < linkList.Count; i++)
            {
                // vmsNo must be numeric text here, because the conversion sits outside the try
                // block.
                if (favlist.Contains(Convert.ToInt32(linkList[i].vmsNo))) 
                    linkList2.Add(linkList[i]);
            }

            if (linkList2.Count == 0) noticeMsgFav.Visibility = Visibility.Visible;
            else noticeMsgFav.Visibility = Visibility.Collapsed;

            // On the download path this is where the wait screen is hidden, because getVMS's
            // completion calls this method.
            waitScr.Visibility = Visibility.Collapsed;
            cctvfavlistbox.ItemsSource = linkList2;
        }

        /// <summary>
        /// Clears linkList first, then requests the list. The completion handler parses the reply,
        /// binds it and calls getFavVMS. On failure it shows a message and leaves the page.
        /// </summary>
        private void getVMS()
        {
            WebClient downloader = new WebClient();
            linkList = new List<trafficVMS>();
            Uri uri = new Uri("http://api.traffy.in.th/apis/apitraffy.php?format=XML&api=getVMS&key=" + App.traf.sessionkey + "&appid=" + App.traf.appid);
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

                // Each child of the root is one sign, read by position. The first, second and
                // third attributes give number, English name and Thai name, and the value of the
                // second child element gives the URL. Reordering attributes in the reply would
                // swap these fields.
                while (extracted.FirstNode != null)
                {

                    trafficVMS newlink = new trafficVMS();
                    newlink.vmsNo = ((XElement)extracted.FirstNode).FirstAttribute.Value;
                    newlink.vmsName = ((XElement)extracted.FirstNode).FirstAttribute.NextAttribute.Value;
                    newlink.vmsThaiName = ((XElement)extracted.FirstNode).FirstAttribute.NextAttribute.NextAttribute.Value;
                    newlink.vmsUrl = ((XElement)((XElement)(((XElement)extracted.FirstNode).FirstNode)).NextNode).Value;

                    linkList.Add(newlink);
                    // Removing the parsed node moves the next one to FirstNode, so the loop uses
                    // up the parsed tree.
                    extracted.FirstNode.Remove();
                }

                cctvlistbox.ItemsSource = linkList;
                // Favourites are filtered only after linkList is full; called earlier, it would
                // find no matches.
                getFavVMS();
            };
             
        }
        #endregion

        #region Del_Favorites_Frame_data
        /// <summary>
        /// The tapped image's Tag holds the favourite id. Every entry with that id is dropped, and
        /// the rest are written back in order. For example, stored ids 3, 7, 9 with Tag 7 leave 3
        /// and 9.
        /// </summary>
        private void delfavbut_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MessageBoxResult OptionResult = MessageBox.Show("delete from favorites", "Confirm ?", MessageBoxButton.OKCancel);

            if (OptionResult == MessageBoxResult.OK)
            {
                int delbookmark = Convert.ToInt32(((Image)sender).Tag.ToString());
                string isofilename = "intsigntest.xaml";


                IsolatedStorageFile userStore = IsolatedStorageFile.GetUserStoreForApplication();
                IsolatedStorageFileStream isofile = userStore.OpenFile(isofilename, FileMode.Open, FileAccess.Read);


                //edit data
                XElement xml;
                using (StreamReader reader = new StreamReader(isofile))
                {
                    xml = XElement.Parse(reader.ReadToEnd());
                }
                List<int> favlist = new List<int>();
                while (xml.FirstNode as XElement != null)
                {
                    int a = Convert.ToInt32(((XElement)xml.FirstNode).Value);
                    xml.FirstNode.Remove();
                    if (a == delbookmark)
                        continue;
                    favlist.Add(a);
                }

                //write file
                using (IsolatedStorageFileStream output = new IsolatedStorageFileStream(isofilename, FileMode.Create, userStore))//Create mode will overwrite everytings that already exist
                {
                    XmlWriterSettings setting = new XmlWriterSettings();
                    setting.Indent = true;

                    using (XmlWriter wt = XmlWriter.Create(output, setting))
                    {
                        // Writes the root with one id child per favourite, the shape that
                        // getFavVMS and the loop above read back.
                        wt.WriteStartElement("intsign");
                        for (int k = 0; k < favlist.Count; k++)
                        {
                            wt.WriteStartElement("id");
                            wt.WriteString(favlist[k] + "");
                            wt.WriteEndElement();
                        }
                        wt.WriteEndElement();
                        wt.WriteEndDocument();
                        wt.Flush();
                    }
                }

                // Rebuilds the favourites list from the file just written, showing the notice if
                // none are left.
                this.getFavVMS();
            }
        }
        #endregion 

        #region Change Press Enter Key as Submit
        /// <summary>
        /// Pressing Enter in the search box runs the same search as the button.
        /// </summary>
        private void searchintsigntxtbox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
                setSearchIntSign();
        }
        #endregion  
    }
}
