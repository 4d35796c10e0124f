/*
 * Builds a session key and uses it to fetch road links and their congestion through three chained
 * asynchronous requests. Traffy holds the app id and hidden key, and getsessionkey derives
 * sessionkey from them and a string rd. getCongestion reads the key and app id from the shared
 * App.traf instance, so getsessionkey must have run on that instance first. The first response is
 * filtered by road name into the caller's list. Each later request starts only inside the previous
 * completion handler, and fills current, then predicted, congestion on the same list entries.
 */
using System;
using System.Windows;
using System.Collections.Generic;

using System.Net;
using System.Windows.Controls;
using System.Xml.Linq;

namespace ontheroad
{
    public class Traffy
    {
        /// <summary>
        /// sessionkey is null until getsessionkey assigns it.
        /// </summary>
        public string appid = "YOUR_APP_ID", hiddenkey = "YOUR_HIDDEN_KEY", rd, sessionkey;

        /// <summary>
        /// The query embeds the app id as literal text rather than reading the appid field, so the
        /// two must be edited together.
        /// </summary>
        public Uri requestrd = new Uri("http://api.traffy.in.th/apis/getKey.php?appid=" + "YOUR_APP_ID");

        public string getsessionkey(string rd)
        {
            // The key is the MD5Core hash string of appid+rd followed by that of hiddenkey+rd. It
            // is both stored and returned.
            return sessionkey = MD5Core.GetHashString(appid + rd) + MD5Core.GetHashString(hiddenkey + rd);
        }
    }

    public class ThaiTraffyApi
    {
        public ThaiTraffyApi()
        {
        }
        /// <summary>
        /// Returns as soon as the first request starts. Entries are added and updated later on the
        /// completion handlers, and the prediction labels exist only after the third response.
        /// </summary>
        public void getCongestion(string roadName, List<trafficCongestion> linkList)
        {
            // Fills the caller's list, so the caller sees the links once the chain completes.
            var ds = new WebClient();

            var uri = new Uri("http://athena.traffy.in.th/apis/apitraffy.php?format=XML&api=getLinkALLInfo&key=" + App.traf.sessionkey +
             "&appid=" + App.traf.appid);
            ds.DownloadStringAsync(uri);
            ds.DownloadStringCompleted += ((s, e) =>
            {
                var elm1 = XElement.Parse(e.Result);
                // Reading always takes the root's first child and then removes it, so the loop
                // ends when every link element is consumed. The link id is the element's first
                // attribute. The first attributes of its first three children give road name,
                // start node and end node.
                while (elm1.FirstNode != null)
                {
                    var rn = (((elm1.FirstNode as XElement).FirstNode as XElement).FirstAttribute.Value);
                    var obj = new trafficCongestion();
                    obj.road.linkID = (elm1.FirstNode as XElement).FirstAttribute.Value;
                    obj.road.startNode = ((((elm1.FirstNode as XElement).FirstNode as XElement).NextNode as XElement).FirstAttribute.Value);
                    obj.road.endNode = (((((elm1.FirstNode as XElement).FirstNode as XElement).NextNode as XElement).NextNode as XElement)
                        .FirstAttribute.Value);
                    obj.road.roadName = rn;
                    // Matching uses an ordinal substring test, so it is case-sensitive and an
                    // empty roadName keeps every link.
                    if (rn.Contains(roadName)) linkList.Add(obj);
                    elm1.FirstNode.Remove();
                }

                var ds2 = new WebClient();
                var wcf3 = new WebClient();
                string uris2 = "http://api.traffy.in.th/apis/apitraffy.php?format=XML&api=getCL&key=" +
                    App.traf.sessionkey + "&appid=" + App.traf.appid + "&linkid=";
                string uris3 = "http://api.traffy.in.th/apis/apitraffy.php?api=getPCL&appid=" + App.traf.appid +
                    "&key=" + App.traf.sessionkey + "&linkid=";
                // Joins the ids with commas and no trailing comma. For example, ids 12 and 34 give
                // "linkid=12,34". With no matching links the parameter stays empty.
                for (int i = 0; i < linkList.Count; i++)
                {
                    uris2 = uris2 + linkList[i].road.linkID + (((i + 1) == linkList.Count) ? "" : ",");
                    uris3 = uris3 + linkList[i].road.linkID + (((i + 1) == linkList.Count) ? "" : ",");
                }
                // This query puts format after the id list, whereas the current-congestion query
                // puts it before.
                uris3 = uris3 + "&format=XML";

                var uri2 = new Uri(uris2);
                var uri3 = new Uri(uris3);
                // Started inside the first handler so the id list is built only from the filtered
                // links.
                ds2.DownloadStringAsync(uri2);
                ds2.DownloadStringCompleted += ((s1, e1) =>
                {
                    var elm2 = XElement.Parse(e1.Result);
                    while (elm2.FirstNode != null)
                    {
                        var li = ((elm2.FirstNode as XElement).FirstNode as XElement).Value;
                        // Finds the list entry with the response's id by scanning from index 0.
                        // The response is expected to contain only ids that were requested.
                        var z = 0;
                        while (linkList[z].road.linkID != li) z++;
                        var obj = linkList[z];

                        obj.timeCongestion = Convert.ToDateTime((((elm2.FirstNode as XElement).FirstNode as XElement).NextNode as XElement).Value);
                        string ct = (((((elm2.FirstNode as XElement).FirstNode as XElement).NextNode as XElement).NextNode as XElement).Value);
                        // "H" and "M" each get their own label; any other code, including an empty
                        // one, gets the third label.
                        obj.congestionType = (ct == "H") ? "ติดขัด" : (ct == "M") ? "หนาแน่น" : "คล่องตัว";
                        elm2.FirstNode.Remove();
                    }

                    // The prediction request starts only after the current-congestion results are
                    // written, so the two handlers never update the list at the same time.
                    wcf3.DownloadStringAsync(uri3);
                    wcf3.DownloadStringCompleted += ((s2, e2) =>
                    {
                        var elm3 = XElement.Parse(e2.Result);
                        while (elm3.FirstNode != null)
                        {
                            string li = (((elm3.FirstNode as XElement).FirstNode as XElement).Value);
                            int z = 0;
                            while (linkList[z].road.linkID != li) z++;
                            var obj = linkList[z];

                            // The prediction code is read from the fourth child element of each
                            // item.
                            string ct = ((((((elm3.FirstNode as XElement).FirstNode as XElement).NextNode as XElement).NextNode as XElement)
                                .NextNode as XElement).Value);
                            // Codes 0 to 7 become Thai labels. Any other integer keeps its raw
                            // digits as the label, and non-numeric text makes Convert.ToInt32
                            // throw.
                            switch (Convert.ToInt32(ct))
                            {
                                case 1: ct = "เคลื่อนตัวได้ดี"; break;
                                case 2: ct = "เคลื่อนตัวได้เรื่อยๆ"; break;
                                case 3: ct = "เคลื่อนตัวได้ตามจังหวะสัญญาณไฟ"; break;
                                case 4: ct = "เคลื่อนตัวได้ตามปกติ"; break;
                                case 5: ct = "เคลื่อนตัวช้า"; break;
                                case 6: ct = "หนาแน่น"; break;
                                case 7: ct = "ติดขัด"; break;
                                case 0: ct = "ไม่สามารถระบุได้"; break;
                            }
                            obj.preCongestionType = ct;
                            elm3.FirstNode.Remove();
                        }
                        // Links missing from the prediction response, whose label was never set, get
                        // the "cannot be specified" label.
                        for (int i = 0; i < linkList.Count; i++) if (string.IsNullOrEmpty(linkList[i].preCongestionType)) linkList[i].preCongestionType = "ไม่สามารถระบุได้";
                    });
                });
            });
        }
    }
}
