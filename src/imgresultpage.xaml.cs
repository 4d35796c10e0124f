/*
 * Shows pictures for a camera or a traffic sign, chosen by the id, title and type in the query
 * string. Type "1" loads five camera frames, and any other type loads one sign image. The add
 * button writes the id into a per-type XML favourites file in isolated storage. In that file the
 * new id goes first, and the file is created if it is missing. The refresh button reruns the same
 * loader from the stored fields.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.IO.IsolatedStorage;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace ontheroad
{
    public partial class imgresultpage : PhoneApplicationPage
    {
        public imgresultpage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// These are set on each navigation and reused by refresh and add-to-favourites.
        /// </summary>
        string id, title, type;
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            waitScr.Visibility = System.Windows.Visibility.Visible;
            // All three keys must be present, since the indexer throws on a missing key.
            id = NavigationContext.QueryString["id"];
            title = NavigationContext.QueryString["title"];
            type = NavigationContext.QueryString["type"];
            if (type == "1")
            {
                typetitletxt.Text = "CCTV";
                titletxt.Text = title;
                getImageFromCctv();
            }
            else
            {
                typetitletxt.Text = "INTELLIGENT TRAFFIC SIGNS";
                titletxt.Text = title;
                getImageFromVms();
            }
        }

        private void getImageFromVms()
        {
            try
            {
                imgresultlistbox.Items.Clear();
                // The sign image is requested at a fixed height of 200 and width of 320.
                string imgurl = "http://athena.traffy.in.th/apis/apitraffy.php?api=getvmsimg&key=" + App.traf.sessionkey + "&appid=" + App.traf.appid + "&id=" + id + "&h=200&w=320";
                
                // BitmapImage fetches the picture after this method returns. The wait screen is
                // therefore hidden once the Image is added, not when its picture arrives.
                BitmapImage bitmap = new BitmapImage(new Uri(imgurl));
                Image img = new Image();
                img.Source = bitmap;
                imgresultlistbox.Items.Add(img);
            }
            catch (Exception)
            {
                MessageBox.Show("Server connection failed, Please wait a minute and try again.");
                NavigationService.GoBack();
                return;
            }
            waitScr.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void getImageFromCctv()
        {
            try
            {
                List<Image> images = new List<Image>();
                // The camera frames are requested as num 0 through 4, giving five images in that
                // order.
                for (int i = 0; i < 5; i++)
                {
                    string imgurl = "http://api.traffy.in.th/apis/apitraffy.php?api=getcctvimg&id=" + id + "&num=" + i + "&appid=" + App.traf.appid + "&key=" + App.traf.sessionkey ;
                    BitmapImage bitmap = new BitmapImage(new Uri(imgurl));
                    Image img = new Image();
                    img.Source = bitmap;
                    images.Add(img);
                }
                // Assigning a new list replaces the frames from any earlier load, which lets
                // refresh show fresh images.
                imgresultlistbox.ItemsSource = images;
            }
            catch (Exception)
            {
                MessageBox.Show("Server connection failed, Please wait a minute and try again.");
                NavigationService.GoBack();
                return;
            }
            waitScr.Visibility = System.Windows.Visibility.Collapsed;
        }


        private void addtofavbut_Click(object sender, EventArgs e)
        {
            MessageBoxResult messageBoxResult = MessageBox.Show("add to favorties", "Confirm ?", MessageBoxButton.OKCancel);
            if (messageBoxResult == MessageBoxResult.OK)
            {
                string file;
                // Cameras and signs keep separate files, with root elements "cctv" and "intsign"
                // to match.
                if (type == "1") file = "cctvtest10.xaml";
                else file = "intsigntest.xaml";
                XElement raw;
                IsolatedStorageFile savefile;

                try
                {
                    savefile = IsolatedStorageFile.GetUserStoreForApplication();

                    IsolatedStorageFileStream readF = savefile.OpenFile(
                        file,
                        System.IO.FileMode.Open,
                        FileAccess.Read
                        );
                    string save;
                    using (StreamReader read = new StreamReader(readF))
                    {
                        save = read.ReadToEnd();
                        // The duplicate test is a plain text search of the file. It relies on each
                        // id being written as a bare <id>n</id> element, as the writers below do.
                        if (save.Contains("<id>" + id + "</id>"))
                        {
                            MessageBox.Show("Already exists.");
                            return;
                        }
                        raw = XElement.Parse(save);
                    }
                    var favlist = new List<int>();
                    // Existing ids must be numeric. A non-numeric one throws into the catch below,
                    // which leaves the file as it is.
                    while ((raw.FirstNode as XElement) != null)
                    {
                        int item = Convert.ToInt32((raw.FirstNode as XElement).Value);
                        raw.FirstNode.Remove();
                        favlist.Add(item);
                    }

                    using (var writeF = new IsolatedStorageFileStream(file,
                        FileMode.Create,
                        savefile))
                    {
                        XmlWriterSettings setting = new XmlWriterSettings();
                        setting.Indent = true;
                        using (XmlWriter writer = XmlWriter.Create(writeF, setting))
                        {
                            // The new id is written first as given, and the old ids after it in
                            // their stored order. For example, adding 7 to a file holding 3 and 5
                            // gives 7, 3, 5.
                            if (type == "1") writer.WriteStartElement("cctv");
                            else writer.WriteStartElement("intsign");
                            writer.WriteStartElement("id");
                            writer.WriteString(id);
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
                catch (Exception) when (IsolatedStorageFile.GetUserStoreForApplication().FileExists(file))
                {
                    // A file that is there is not replaced when a step above fails.
                    MessageBox.Show("Favourites could not be saved.");
                }
                catch (Exception)
                {
                    // Only a missing file, on first use, gets here: it is created holding this id.
                    using (savefile = IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        using (var writeF = new IsolatedStorageFileStream(file,
                        FileMode.Create,
                        savefile))
                        {
                            XmlWriterSettings setting = new XmlWriterSettings();
                            setting.Indent = true;
                            using (XmlWriter writer = XmlWriter.Create(writeF, setting))
                            {
                                if (type == "1") writer.WriteStartElement("cctv");
                                else writer.WriteStartElement("intsign");
                                writer.WriteStartElement("id");
                                writer.WriteString(id);
                                writer.WriteEndElement();
                                writer.WriteEndElement();
                                writer.WriteEndDocument();
                                writer.Flush();
                            }
                        }
                    }
                }

            }
            else
            {
                // Cancelling the prompt leaves the page rather than staying on it.
                NavigationService.GoBack();
            }
        }

        private void refreshBtn_Click(object sender, EventArgs e)
        {
            // Refresh reuses id, title and type from the last navigation.
            waitScr.Visibility = System.Windows.Visibility.Visible;

            if (type == "1")
            {
                typetitletxt.Text = "CCTV";
                titletxt.Text = title;
                getImageFromCctv();
            }
            else
            {
                typetitletxt.Text = "INTELLIGENT TRAFFIC SIGNS";
                titletxt.Text = title;
                getImageFromVms();
            }
        }
    }
}
