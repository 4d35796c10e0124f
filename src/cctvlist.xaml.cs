/*
 * Loads a list of traffic cameras from a web API, shows it in a main list, searches it, and shows
 * a favourites list filtered by ids kept in an XML file in isolated storage. The constructor
 * starts the download, and its completion handler fills linkList, binds it and calls getFavCctv.
 * getFavCctv reads the saved ids, binds the matching cameras and hides the wait screen. Returning
 * to the page and deleting a favourite both rerun getFavCctv. Choosing a camera opens the image
 * page with its id and title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using System.IO.IsolatedStorage;
using System.IO;
using System.Xml.Linq;
using System.Xml;

namespace ontheroad
{
    public partial class cctvlist : PhoneApplicationPage
    {
        /// <summary>
        /// Holds every parsed camera. It is the source for the main list, for search, for
        /// favourites and for title lookup, and a Count of 0 is read as "not downloaded yet".
        /// </summary>
        List<trafficCctv> linkList;

        /// <summary>
        /// Reruns the favourites filter on every return to this page, so deletions or additions
        /// made on the image page show up here. Until the download has filled linkList, its
        /// completion does this and hides the wait screen.
        /// </summary>
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            if (linkList.Count != 0) getFavCctv();
        }

        public cctvlist()
        {
            InitializeComponent();
            // getCctv assigns an empty linkList before the download starts, so OnNavigatedTo never
            // finds it null.
            getCctv();
        }

        private void viewcctvbut_Click(object sender, RoutedEventArgs e)
        {
            string title = "";
            Button viewcctvbut = sender as Button;
            // The Tag must be a string equal to cctvNo for a match; otherwise the title stays
            // empty. If several cameras share a number, the last one wins.
            foreach (trafficCctv item in linkList)
            {
                if (item.cctvNo.Equals(viewcctvbut.Tag)) title = item.cctvNameThai;
            }
            // The title goes into the query string escaped, and type=1 makes the image page
            // treat the id as a camera.
            NavigationService.Navigate(new Uri("/imgresultpage.xaml?id=" + viewcctvbut.Tag + "&title=" + Uri.EscapeDataString(title) + "&type=1", UriKind.Relative));
        }

        private void viewfavcctvbut_Click(object sender, RoutedEventArgs e)
        {
            // The favourites list's buttons carry the same camera number in their Tag, so the same
            // lookup and navigation apply.
            viewcctvbut_Click(sender, e);
        }

        private void searchcctvbut_Click(object sender, RoutedEventArgs e)
        {
            setSearchCCTV();

        }

        private void setSearchCCTV()
        {
            // The match is a case-sensitive substring test on either name. An empty box matches
            // every camera.
            string search = searchcctvtxtbox.Text;
            List<trafficCctv> res = new List<trafficCctv>();
            for (int i = 0; i < linkList.Count; i++)
            {
                if (linkList[i].cctvName.Contains(search) || linkList[i].cctvNameThai.Contains(search)) res.Add(linkList[i]);
            }
            // With no match, a message box is shown and the list keeps what it showed before.
            if (res.Count == 0)
            {
                MessageBox.Show("ไม่พบตำแหน่งของกล้อง CCTV ที่ต้องการ");
            }
            else
            {
                cctvlistbox.ItemsSource = res;
            }
        }

        /// <summary>
        /// Any failure reading or parsing the file is swallowed. A missing or malformed file gives
        /// no favourites, and a non-numeric id keeps the ids read before it.
        /// </summary>
        private void getFavCctv()
        {
            List<int> cctvid = new List<int>();
            try
            {
                IsolatedStorageFile savefile = IsolatedStorageFile.GetUserStoreForApplication();

                IsolatedStorageFileStream readfile = savefile.OpenFile("cctvtest10.xaml",
                    System.IO.FileMode.Open,
                    FileAccess.Read
                    );

                using (StreamReader read = new StreamReader(readfile))
                {
                    string savedata = read.ReadToEnd();
                    XElement raw = XElement.Parse(savedata);
                    // Each pass takes the first child element, then removes it, so the loop ends
                    // at the first node that is not an element.
                    while (raw.FirstNode as XElement != null)
                    {
                        int xitem = Convert.ToInt32((raw.FirstNode as XElement).Value);
                        raw.FirstNode.Remove();
                        cctvid.Add(xitem);
                    }
                }
            }
            catch (Exception)
            {
            }

            List<trafficCctv> res = new List<trafficCctv>();
            // The favourites keep linkList's order, not the file's. cctvNo must convert to an
            // integer here, outside the try.
            for (int i = 0; i < linkList.Count; i++) if (cctvid.Contains(Convert.ToInt32(linkList[i].cctvNo))) res.Add(linkList[i]);

            // The notice shows only when no saved id matched a downloaded camera.
            if (res.Count != 0) noticeMsgFav.Visibility = System.Windows.Visibility.Collapsed;
            else noticeMsgFav.Visibility = System.Windows.Visibility.Visible;
            cctvfavlistbox.ItemsSource = res;
            waitScr.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void getCctv()
        {
            WebClient downloader = new WebClient();
            linkList = new List<trafficCctv>();
            Uri uri = new Uri("http://athena.traffy.in.th/apis/apitraffy.php?format=XML&api=getCCTV&key="+App.traf.sessionkey+"&appid="+App.traf.appid);
            downloader.DownloadStringAsync(uri);
            // The handler is attached after DownloadStringAsync returns, which is before the
            // completion event can run on the UI thread.
            downloader.DownloadStringCompleted += (s, e) =>
            {
                XElement raw;
                try {
                    // Reading e.Result rethrows a failed download, wrapping its WebException, which
                    // means no connection; any other error means a server fault.
                    raw = XElement.Parse(e.Result);
                }catch (System.Reflection.TargetInvocationException ex) when (ex.InnerException is WebException)
                {
                    MessageBox.Show("Please check your internet connection.");
                    NavigationService.GoBack();
                    return;
                }
                catch (Exception)
                {
                    MessageBox.Show("Server connection failed, Please wait a minute and try again.");
                    NavigationService.GoBack();
                    return;
                }
                // Fields are read by position. The attributes run number, English name, Thai name.
                // Among the child elements, the third is the URL, the fourth the last update and
                // the sixth the source. Every child node is taken to be an element with this
                // layout.
                while (raw.FirstNode != null)
                {
                    trafficCctv tempcctv = new trafficCctv();
                    tempcctv.cctvName = (raw.FirstNode as XElement).FirstAttribute.NextAttribute.Value;
                    tempcctv.cctvNameThai = (raw.FirstNode as XElement).FirstAttribute.NextAttribute.NextAttribute.Value;
                    tempcctv.cctvNo = (raw.FirstNode as XElement).FirstAttribute.Value;
                    tempcctv.cctvUrl = ((((raw.FirstNode as XElement).FirstNode as XElement).NextNode as XElement).NextNode as XElement).Value;
                    // Convert.ToDateTime parses with the phone's current culture.
                    tempcctv.cctvLastUpdate = Convert.ToDateTime(((((((raw.FirstNode as XElement).FirstNode as XElement).NextNode as XElement).NextNode as XElement).NextNode as XElement).Value));
                    tempcctv.cctvSource = (((((((raw.FirstNode as XElement).FirstNode as XElement).NextNode as XElement).NextNode as XElement).NextNode as XElement).NextNode as XElement).NextNode as XElement).Value;
                    linkList.Add(tempcctv);
                    // Removing the handled node moves the next camera to FirstNode.
                    raw.FirstNode.Remove();
                }
                cctvlistbox.ItemsSource = linkList;
                // This runs only after linkList is complete, since favourites are looked up in it.
                getFavCctv();
            };
        }

        private void delfavbut_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            MessageBoxResult messageBoxResult = MessageBox.Show("delete from favorites", "Confirm ?", MessageBoxButton.OKCancel);
            if (messageBoxResult == MessageBoxResult.OK)
            {
                // The image's Tag holds the camera number to drop.
                int delid = Convert.ToInt32((sender as Image).Tag.ToString());
                string file = "cctvtest10.xaml";
                XElement raw;
                IsolatedStorageFile savefile = IsolatedStorageFile.GetUserStoreForApplication();
                IsolatedStorageFileStream readF = savefile.OpenFile(
                    file,
                    System.IO.FileMode.Open,
                    FileAccess.Read
                    );
                using (StreamReader read = new StreamReader(readF))
                {
                    raw = XElement.Parse(read.ReadToEnd());
                }
                List<int> cctvid = new List<int>();
                while ((raw.FirstNode as XElement) != null)
                {
                    int item = Convert.ToInt32((raw.FirstNode as XElement).Value);
                    raw.FirstNode.Remove();
                    // Every copy of the id is dropped, and the rest keep their order.
                    if (!(item == delid)) cctvid.Add(item);
                }

                // FileMode.Create truncates the file, so the rewritten root holds only the
                // remaining ids. With none left, the root is empty.
                using (var writeF = new IsolatedStorageFileStream(file,
                    FileMode.Create,
                    savefile))
                {
                    XmlWriterSettings setting = new XmlWriterSettings();
                    setting.Indent = true;
                    using (XmlWriter writer = XmlWriter.Create(writeF, setting))
                    {
                        writer.WriteStartElement("cctv");
                        for (int i = 0; i < cctvid.Count; i++)
                        {
                            writer.WriteStartElement("id");
                            writer.WriteString(cctvid[i].ToString());
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                        writer.Flush();
                    }

                }
                // Rebinding the favourites also updates the notice for an empty list.
                getFavCctv();

            }
        }

        private void searchcctvtxtbox_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter runs the same search as the button.
            if (e.Key == Key.Enter)
            {
                setSearchCCTV();
            }

        }
    }
}
