/*
 * Shows current and predicted congestion for road links, and lets the user search them and keep a
 * list of favourite link ids. Loading is a chain of three asynchronous web requests. The first
 * fills linkList with every link's description. The second sets current congestion for all those
 * ids, and the third sets predictions. The chain ends in getFavCongestion, which filters linkList
 * by ids stored in an isolated-storage XML file and hides the wait screen. Search and the
 * favourite buttons work on the same linkList. Adding or deleting a favourite rewrites the whole
 * file and then rebuilds the favourite list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.IsolatedStorage;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Phone.Controls;
using System.Xml.Linq;
using System.Xml;
using Microsoft.Phone.Shell;
using Coding4Fun.Phone.Controls;

namespace ontheroad
{
    public partial class trfCongestion : PhoneApplicationPage
    {
        /// <summary>
        /// Holds every link from the latest load. It is recreated on each getAllLinkInfo call, then
        /// updated in place by the later steps, and it feeds both the favourite and the search
        /// lists.
        /// </summary>
        private List<trafficCongestion> linkList;
        
        public trfCongestion()
        {
            InitializeComponent();
            // Starts the load chain; the wait screen stays up until getFavCongestion collapses it.
            getAllLinkInfo();//call webserivce
        }
        /*--------------- GET INFO ---------------*/
        public void getAllLinkInfo()
        {
            // Each call uses a new WebClient and replaces linkList. A refresh therefore drops the
            // previous links before the new ones arrive.
            WebClient client = new WebClient();
            linkList = new List<trafficCongestion>();
            Uri uri = new Uri("http://athena.traffy.in.th/apis/apitraffy.php?format=XML&api=getLinkALLInfo&key=" + App.traf.sessionkey + "&appid=" + App.traf.appid);
            
            client.DownloadStringAsync(uri);
            // Reading e.Result on a failed download throws TargetInvocationException. Only one
            // wrapping a WebException is caught here; it shows a message and navigates back off
            // the page.
            client.DownloadStringCompleted += (s, e) =>
            {
                try
                {
                    getCongestion(e.Result);
                }
                catch (System.Reflection.TargetInvocationException ex) when (ex.InnerException is WebException)
                {
                    MessageBox.Show("Please check your internet connection.");
                    this.NavigationService.GoBack();
            }
            };
        }
        /// <summary>
        /// Turns the link list reply into trafficCongestion entries, then asks for the current
        /// congestion of all of them in one request.
        /// </summary>
        public void getCongestion(string result)
        {
            XElement doc;
            try
            {
                // A reply that does not parse as XML ends the load here and goes back, so
                // getFavCongestion never runs.
                doc = XElement.Parse(result);
            }
            catch (Exception)
            {
                MessageBox.Show("Server connection failed, Please wait a minute and try again.");
                this.NavigationService.GoBack();
                return;
            }
            trafficCongestion tc;
            // Each child of the root is one link. Its first attribute is the link id, and its
            // first three child elements carry, in their first attributes, the road name, start
            // node and end node. Each child is removed after reading, so FirstNode walks the list
            // and the loop stops when the root is empty.
            while (doc.FirstNode != null)
            {
                tc=new trafficCongestion();
                tc.road.linkID =  (doc.FirstNode as XElement).FirstAttribute.Value;
                tc.road.startNode = (((doc.FirstNode as XElement).FirstNode as XElement).NextNode as XElement).FirstAttribute.Value;
                tc.road.endNode = ((((doc.FirstNode as XElement).FirstNode as XElement).NextNode as XElement).NextNode as XElement).FirstAttribute.Value;
                tc.road.roadName = ((doc.FirstNode as XElement).FirstNode as XElement).FirstAttribute.Value;

                linkList.Add(tc);
                doc.FirstNode.Remove();
            }

            WebClient client = new WebClient();
            string url = "http://api.traffy.in.th/apis/apitraffy.php?format=XML&api=getCL&key=" + App.traf.sessionkey + "&appid=" + App.traf.appid + "&linkid=";
            // Builds a comma-separated id list with no trailing comma: ids 10, 11 and 12 give
            // linkid=10,11,12.
            for (int i = 0; i < linkList.Count; i++)
                url += linkList[i].road.linkID + ((i + 1 == linkList.Count) ? "" : ",");
            Uri uri = new Uri(url);
            client.DownloadStringAsync(uri);
            // Same failure handling as the first request; on success the reply goes to getPCL.
            client.DownloadStringCompleted += (s1,e1) =>
            {
                try
                {
                    getPCL(e1.Result);
                }
                catch (System.Reflection.TargetInvocationException ex) when (ex.InnerException is WebException)
                {
                    MessageBox.Show("Please check your internet connection.");
                    this.NavigationService.GoBack();
                }
            };
        }
        /// <summary>
        /// Applies current congestion to the loaded links, then requests predictions. Both the
        /// prediction handler and any exception in this method end in getFavCongestion, so the
        /// favourite list and wait screen are updated even when congestion or prediction data fail.
        /// </summary>
        public void getPCL(string result)
        {
            XElement doc;
            String resultTmp;
            int getPos;
            trafficCongestion tc;
            string conType;
            try
            {
                doc = XElement.Parse(result);
                while (doc.FirstNode != null)
                {
                    // In each record, the first child is a link id, the second a timestamp and the
                    // third a level code. The id is matched to its linkList entry by scanning from
                    // the start.
                    resultTmp = ((doc.FirstNode as XElement).FirstNode as XElement).Value;
                    /*--- find link position ---*/
                    getPos = 0;
                    while (linkList[getPos].road.linkID != resultTmp) getPos++;
                    tc = linkList[getPos];
                    
                    tc.timeCongestion = Convert.ToDateTime((((doc.FirstNode as XElement).FirstNode as XElement).NextNode as XElement).Value);
                    conType = ((((doc.FirstNode as XElement).FirstNode as XElement).NextNode as XElement).NextNode as XElement).Value;
                    // Code H maps to the red brush and M to orange. Any other value maps to green.
                    // Each case also has its own label.
                    switch (conType)
                    {
                        case "H": tc.congestionType = "ติดขัด"; 
                            tc.statuscolor = new SolidColorBrush(Color.FromArgb(255, 230, 20, 0)); break;
                        case "M": tc.congestionType = "หนาแน่น"; 
                            tc.statuscolor = new SolidColorBrush(Color.FromArgb(255, 239, 150, 8)); break;
                        default: tc.congestionType = "คล่องตัว"; 
                            tc.statuscolor = new SolidColorBrush(Color.FromArgb(255, 140, 190, 41)); break;
                    }
                    doc.FirstNode.Remove();
                }
                

                //get predict
                WebClient client = new WebClient();
                // The prediction query sends the same id list, with the format parameter appended
                // last.
                String url = "http://api.traffy.in.th/apis/apitraffy.php?api=getPCL&appid=" + App.traf.appid + "&key=" + App.traf.sessionkey + "&linkid=";
                for (int i = 0; i < linkList.Count; i++)
                    url += linkList[i].road.linkID + ((i + 1 == linkList.Count) ? "" : ",");
                url += "&format=XML";
                Uri uri = new Uri(url);
                client.DownloadStringAsync(uri);
                client.DownloadStringCompleted += (s2, e2) =>
                {
                    try
                    {
                        
                        // Every link is first reset to the grey unknown label. Links missing from
                        // the prediction reply, or not reached after a parse failure, then show
                        // that instead of an earlier value.
                        for (int i = 0; i < linkList.Count; i++)
                        {
                            linkList[i].preCongestionType = "ไม่สามารถระบุได้";
                            linkList[i].predictStatusColor = new SolidColorBrush(Color.FromArgb(255, 153, 153, 153));
                        }
                        XElement preD = XElement.Parse(e2.Result);
                        while (preD.FirstNode != null)
                        {
                            string LinkTmp = ((preD.FirstNode as XElement).FirstNode as XElement).Value;
                            int createPos = 0;
                            while (linkList[createPos].road.linkID != LinkTmp) createPos++;
                            trafficCongestion tcTmp = linkList[createPos];
                            // The prediction level is read from the fourth child of each record;
                            // the first child is the link id.
                            String stTmp = (((((preD.FirstNode as XElement).FirstNode as XElement).NextNode as XElement).NextNode as XElement).NextNode as XElement).Value;


                            SolidColorBrush colr;
                            // Levels 1 to 4 give green, 5 and 6 orange, and 7 red; any other
                            // number gives the grey unknown entry. A value that is not a number
                            // throws, and the empty catch below ends the loop. Links already
                            // handled keep their new values, and the rest stay at the reset
                            // values.
                            switch (Convert.ToInt32(stTmp))
                            {
                                
                                case 1: 
                                    stTmp = "เคลื่อนตัวได้ดี";
                                    colr = new SolidColorBrush(Color.FromArgb(255, 140, 190, 41));
                                    break;
                                case 2: 
                                    stTmp = "เคลื่อนตัวได้เรื่อยๆ";
                                    colr = new SolidColorBrush(Color.FromArgb(255, 140, 190, 41));
                                    break;
                                case 3: 
                                    stTmp = "เคลื่อนตัวได้ตามจังหวะสัญญาณไฟ";
                                    colr = new SolidColorBrush(Color.FromArgb(255, 140, 190, 41));
                                    break;
                                case 4: 
                                    stTmp = "เคลื่อนตัวได้ตามปกติ";
                                    colr = new SolidColorBrush(Color.FromArgb(255, 140, 190, 41));
                                    break;
                                case 5:
                                    stTmp = "เคลื่อนตัวช้า";
                                    colr = new SolidColorBrush(Color.FromArgb(255, 239, 150, 8));
                                    break;
                                case 6:
                                    stTmp = "หนาแน่น";
                                    colr = new SolidColorBrush(Color.FromArgb(255, 239, 150, 8));
                                    break;
                                case 7:
                                    stTmp = "ติดขัด";
                                    colr = new SolidColorBrush(Color.FromArgb(255, 230, 20, 0));
                                    break;
                                default:
                                    stTmp = "ไม่สามารถระบุได้";
                                    colr = new SolidColorBrush(Color.FromArgb(255, 153, 153, 153));

                                    break;
                            }
                            tcTmp.preCongestionType = stTmp;
                            tcTmp.predictStatusColor = colr;
                            preD.FirstNode.Remove();
                        }
                    }
                    catch (Exception)
                    {

                    }
                    // Runs whether prediction parsing succeeded or not.
                    getFavCongestion();
                };

            }
            catch (Exception)
            {
                // A failure anywhere in parsing current congestion skips the prediction request
                // and goes straight to showing favourites.
                getFavCongestion();
            }
            
        }
        /// <summary>
        /// Reads the saved ids, one per child element of the favourites file, and shows the links
        /// whose id is among them. A missing or unparsable file is swallowed and leaves favlist
        /// empty, so the notice shows instead of a list.
        /// </summary>
        private void getFavCongestion()
        {
            List<int> favlist = new List<int>();
            
            try
            {
                IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication();
                IsolatedStorageFileStream isoStream = isoStore.OpenFile("congestiontest.xaml", FileMode.Open, System.IO.FileAccess.Read);

                using (StreamReader reader = new StreamReader(isoStream))
                {
                    XElement doc = XElement.Parse(reader.ReadToEnd());
                    // The loop stops at the first child that is not an element.
                    while ((doc.FirstNode as XElement) != null)
                    {
                        int id = Convert.ToInt32((doc.FirstNode as XElement).Value);
                        doc.FirstNode.Remove();
                        favlist.Add(id);
                    }
                }
            }
            catch (Exception)
            {

            }



            // Favourites keep the order of linkList, not the order in the saved file; ids with no
            // loaded link are left out.
            List<trafficCongestion> fav = new List<trafficCongestion>();
            for (int i = 0; i < linkList.Count; i++)
                if (favlist.Contains(Convert.ToInt32(linkList[i].road.linkID))) fav.Add(linkList[i]);

            if (fav.Count != 0) this.noticeMsgFav.Visibility = System.Windows.Visibility.Collapsed;
            else this.noticeMsgFav.Visibility = System.Windows.Visibility.Visible;
            this.favListbox.ItemsSource = fav;
            // Collapsing the wait screen marks the end of the load chain.
            this.waitScr.Visibility = System.Windows.Visibility.Collapsed;
        }
        /*---------------END GET INFO ---------------*/


        private void searchroadbut_Click(object sender, RoutedEventArgs e)
        {
            setSearchCongestion();
 
        }
        /// <summary>
        /// Matches the typed text as a case-sensitive substring of the road name, start node or end
        /// node of each loaded link.
        /// </summary>
        private void setSearchCongestion()
        {
            string searchText = this.searchroadtxtbox.Text;
            List<trafficCongestion> congest = new List<trafficCongestion>();
            for (int i = 0; i < linkList.Count; i++)
                if (linkList[i].road.roadName.Contains(searchText) || 
                        linkList[i].road.startNode.Contains(searchText) 
                        || linkList[i].road.endNode.Contains(searchText))
                    congest.Add(linkList[i]);

            // The search prompt is hidden after any search, and the not-found notice shows only
            // when nothing matched.
            this.noticeMsgSearch.Visibility = System.Windows.Visibility.Collapsed;
            if (congest.Count != 0) this.noticeMsgNotFound.Visibility = System.Windows.Visibility.Collapsed;
            else this.noticeMsgNotFound.Visibility = System.Windows.Visibility.Visible;

            this.congestionList.ItemsSource = congest;
        }
       /*-------------favorite--------------*/
        private void addtofav_Click(object sender, EventArgs e)
        {
            // On OK, the id comes from the Tag of the pressed Button, so the handler expects a
            // Button sender whose Tag holds a numeric id.
            MessageBoxResult m =
            MessageBox.Show("add to favorites",
                        "Confirm ?", MessageBoxButton.OKCancel);
            if (m == MessageBoxResult.OK)
            {
                int id = Convert.ToInt32((sender as Button).Tag.ToString());

                string filename = "congestiontest.xaml";
                XElement doc;
                
                /*--- get your fav list ---*/
                try
                {
                    IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication();
                    IsolatedStorageFileStream isoStream = isoStore.OpenFile(filename, FileMode.Open, System.IO.FileAccess.Read);
                    string getDoc;
                    using (StreamReader reader = new StreamReader(isoStream))
                    {
                        getDoc = reader.ReadToEnd();
                        // The duplicate check is a text search of the raw file for the exact id
                        // element, done before parsing. A match returns here without rewriting the
                        // file or refreshing the list.
                        if(getDoc.Contains("<id>"+id+"</id>")){
                            MessageBox.Show("Already exists.");
                            return;
                        }
                        doc = XElement.Parse(getDoc);
                    }

                    List<int> favlist = new List<int>();
                    while ((doc.FirstNode as XElement) != null)
                    {
                        int tmp = Convert.ToInt32((doc.FirstNode as XElement).Value);
                        doc.FirstNode.Remove();
                        favlist.Add(tmp);
                    }

                    /*--- create list to save---*/
                    using (IsolatedStorageFileStream output = new IsolatedStorageFileStream(filename, FileMode.Create, isoStore))
                    {
                        // The file is recreated with the new id first, followed by every id
                        // already stored. After adding 5 to a file holding 3 and 7, the file reads
                        // 5, 3, 7.
                        XmlWriterSettings settings = new XmlWriterSettings();
                        settings.Indent = true;
                        using (XmlWriter writer = XmlWriter.Create(output, settings))
                        {
                            writer.WriteStartElement("congestion");
                            writer.WriteStartElement("id");
                            writer.WriteString(id.ToString()); 
                            writer.WriteEndElement();
                            for (int i = 0; i < favlist.Count; i++)
                            {
                                writer.WriteStartElement("id");
                                writer.WriteString(favlist[i].ToString()); 
                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();
                            writer.WriteEndDocument();
                            writer.Flush();
                        }
                    }
                }
                catch (Exception) when (IsolatedStorageFile.GetUserStoreForApplication().FileExists(filename))
                {
                    // A file that is there is not replaced when a step above fails.
                    MessageBox.Show("Favourites could not be saved.");
                }
                catch (Exception)
                {
                    // Only a missing file, on first use, gets here: a fresh file holding this id
                    // is written.
                    using (IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        using (IsolatedStorageFileStream output = new IsolatedStorageFileStream(filename, FileMode.Create, isoStore))
                        {
                            XmlWriterSettings settings = new XmlWriterSettings();
                            settings.Indent = true;
                            using (XmlWriter writer = XmlWriter.Create(output, settings))
                            {
                                writer.WriteStartElement("congestion");
                                writer.WriteStartElement("id");
                                writer.WriteString(id.ToString());
                                writer.WriteEndElement();
                                writer.WriteEndElement();
                                writer.WriteEndDocument();
                                writer.Flush();
                            }
                        }
                    }
                }
                // Runs after a save or after the failure message, but not after the duplicate
                // return above.
                getFavCongestion();
            }


        }
        private void delfromfav_Click(object sender, RoutedEventArgs e)
        {
            
            MessageBoxResult m =
            MessageBox.Show("Delete from favorites",
                        "Confirm?", MessageBoxButton.OKCancel);
            if (m == MessageBoxResult.OK)
            {
                // The id is taken from the pressed Button's Tag, as in addtofav_Click.
                int id = Convert.ToInt32((sender as Button).Tag.ToString());

                string filename = "congestiontest.xaml";
                XElement doc;
                IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication();
                // The favourites file is opened and parsed whole before anything is written back.
                IsolatedStorageFileStream isoStream = isoStore.OpenFile(filename, FileMode.Open, System.IO.FileAccess.Read);
                using (StreamReader reader = new StreamReader(isoStream))
                {
                    doc = XElement.Parse(reader.ReadToEnd());
                }

                List<int> favlist = new List<int>();
                while ((doc.FirstNode as XElement) != null)
                {
                    int tmp = Convert.ToInt32((doc.FirstNode as XElement).Value);
                    doc.FirstNode.Remove();
                    // Every entry equal to id is skipped, so repeated copies of it are removed as
                    // well; the other ids keep their order.
                    if (tmp != id) favlist.Add(tmp);
                }

                // FileMode.Create truncates the file, so the list is rewritten in full. An empty
                // favlist leaves only the empty congestion root.
                using (IsolatedStorageFileStream output = new IsolatedStorageFileStream(filename, FileMode.Create, isoStore))
                {
                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.Indent = true;
                    using (XmlWriter writer = XmlWriter.Create(output, settings))
                    {
                        writer.WriteStartElement("congestion");

                        for (int i = 0; i < favlist.Count; i++)
                        {
                            writer.WriteStartElement("id");
                            writer.WriteString(favlist[i].ToString()); 
                            writer.WriteEndElement();
                        }

                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                        writer.Flush();
                    }

                }
                // Rebuilds the favourite list from the rewritten file.
                getFavCongestion();
            }
        }

        private void searchroadtxtbox_KeyUp(object sender, KeyEventArgs e)
        {
            // Pressing Enter in the search box runs the same search as the button.
            if (e.Key == Key.Enter)
            {
                setSearchCongestion();
            }
        }

        private void refreshBtn_Click(object sender, EventArgs e)
        {
            // Shows the wait screen again before reloading; getFavCongestion hides it when the
            // chain ends.
            this.waitScr.Visibility = System.Windows.Visibility.Visible;
            getAllLinkInfo();
        }
        
    } 
}
