/*
 * Each test opens the congestion page on a fresh Device and checks how links and their current and
 * predicted levels are listed, searched and kept as favourites. It also checks what happens when
 * one of the two Traffy hosts cannot be reached. LostHost reroutes a single host to a stopped
 * server through the process-wide default proxy, which each test puts back when it is done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Xunit;

namespace ontheroad.Tests
{
    public class CongestionTests
    {
        static Device Open()
        {
            var device = new Device();
            device.Run("tap congestionbut");
            return device;
        }

        [Fact]
        public void EveryLinkShowsItsCurrentAndPredictedCongestion()
        {
            var device = Open();
            // An empty search box lists all six links of traffy.xml while no favourite is saved.
            Assert.Contains("No favourites yet.", device.Run("tap searchroadbut"));
            // An item shows road, start, end, the current level and the predicted level, each with
            // its colour. The same colour goes with different words for now and for the
            // prediction, as items 2 and 3 show.
            Assert.Equal(new[]
            {
                "  1. ถนนพหลโยธิน | อนุสาวรีย์ชัยสมรภูมิ | สะพานควาย | ติดขัด #FFE61400 | ติดขัด #FFE61400 | (addtofav) add to favourites",
                "  2. ถนนพหลโยธิน | สะพานควาย | ห้าแยกลาดพร้าว | หนาแน่น #FFEF9608 | เคลื่อนตัวช้า #FFEF9608 | (addtofav) add to favourites",
                "  3. ถนนพหลโยธิน | ห้าแยกลาดพร้าว | สะพานควาย | คล่องตัว #FF8CBE29 | เคลื่อนตัวได้ดี #FF8CBE29 | (addtofav) add to favourites",
                // Prediction 0, and no prediction at all, are both "cannot be specified".
                "  4. ถนนสุขุมวิท | แยกอโศก | แยกทองหล่อ | หนาแน่น #FFEF9608 | ไม่สามารถระบุได้ #FF999999 | (addtofav) add to favourites",
                "  5. ถนนสุขุมวิท | แยกทองหล่อ | แยกเอกมัย | คล่องตัว #FF8CBE29 | ไม่สามารถระบุได้ #FF999999 | (addtofav) add to favourites",
                "  6. ถนนพระราม 4 | แยกสามย่าน | แยกศาลาแดง | ติดขัด #FFE61400 | หนาแน่น #FFEF9608 | (addtofav) add to favourites",
            }, device.Items("congestionList"));
        }

        [Fact]
        public void SearchFindsRoadNamesAndNodes()
        {
            var device = Open();
            device.Run("type searchroadtxtbox สุขุมวิท", "enter searchroadtxtbox");
            Assert.Equal(2, device.Items("congestionList").Length);
            device.Run("type searchroadtxtbox สะพานควาย", "tap searchroadbut");
            // A node name matches links that start or end there; three links touch this one.
            Assert.Equal(3, device.Items("congestionList").Length);
            Assert.All(device.Items("congestionList"), item => Assert.Contains("สะพานควาย", item));
            string screen = device.Run("type searchroadtxtbox ถนนวิภาวดี", "tap searchroadbut");
            // Unlike the camera search, no match empties the list and shows Not found.
            Assert.Contains("Not found.", screen);
            Assert.Empty(device.Items("congestionList"));
        }

        [Fact]
        public void AddAndDeleteFavourite()
        {
            var device = Open();
            device.Run("type searchroadtxtbox พระราม", "tap searchroadbut", "tap congestionList 1 addtofav");
            Assert.DoesNotContain("No favourites yet.", device.Phone.Screen);
            Assert.Single(device.Items("favListbox"), item => item.StartsWith("  1. ถนนพระราม 4 | แยกสามย่าน"));
            // Adding the same link a second time gives the message and no second favourite.
            device.Run("tap congestionList 1 addtofav");
            Assert.Equal("Already exists.", device.Messages.Last());
            Assert.Single(device.Items("favListbox"));
            Assert.Contains("No favourites yet.", device.Run("tap favListbox 1 delfromfav"));
            Assert.Empty(device.Items("favListbox"));
        }

        [Fact]
        public void AddLeavesAFavouritesFileItCannotRead()
        {
            var device = new Device();
            Device.Save("congestiontest.xaml", "<congestion><id>101</id><id>x</id></congestion>");
            // Link 2 is added while the file holds ids 101 and x. The message reports the failed
            // save, and only the new link shows.
            device.Run("tap congestionbut", "tap searchroadbut", "tap congestionList 2 addtofav");
            Assert.Equal("Favourites could not be saved.", device.Messages.Last());
            Assert.Single(device.Items("favListbox"), item => item.StartsWith("  1. ถนนพหลโยธิน | อนุสาวรีย์ชัยสมรภูมิ"));
        }

        [Fact]
        public void RefreshReloadsTheLinksOnce()
        {
            var device = Open();
            // Refreshing and then searching again must not double the list or the favourite.
            device.Run("tap searchroadbut", "tap congestionList 2 addtofav", "tap refreshBtn", "tap searchroadbut");
            Assert.DoesNotContain("Loading...", device.Phone.Screen);
            Assert.Equal(6, device.Items("congestionList").Length);
            Assert.Single(device.Items("favListbox"));
        }

        /// <summary>Reaches one host through a server that has stopped, and the others as before.</summary>
        sealed class LostHost : IWebProxy
        {
            /// <summary>
            /// stopped points at a server that no longer listens, so requests sent through it fail
            /// to connect. live is the in-process server.
            /// </summary>
            readonly Uri live, stopped;
            readonly string host;

            public LostHost(string host)
            {
                // Calling Device.StartServer runs Device's static constructor first, so http_proxy
                // is set before it is read below.
                var server = Device.StartServer();
                stopped = new Uri(server.Urls.First());
                server.StopAsync().GetAwaiter().GetResult();
                live = new Uri(Environment.GetEnvironmentVariable("http_proxy"));
                this.host = host;
            }

            public ICredentials Credentials { get; set; }
            public Uri GetProxy(Uri destination) => destination.Host == host ? stopped : live;
            /// <summary>
            /// No host bypasses the proxy, so every request goes through GetProxy.
            /// </summary>
            public bool IsBypassed(Uri host) => false;
        }

        [Fact]
        public void LostConnectionForTheLinksOrTheCongestionShowsTheMessageAndLeaves()
        {
            // The link list comes from athena, current congestion from api.
            var hosts = new[] { new LostHost("athena.traffy.in.th"), new LostHost("api.traffy.in.th") };
            // The default proxy is kept here and put back in finally, so later tests reach the
            // server again.
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            foreach (LostHost lost in hosts)
            {
                // The device starts with the working proxy, so startup succeeds; only the
                // congestion page's downloads meet the lost host.
                var device = new Device();
                WebRequest.DefaultWebProxy = lost;
                try
                {
                    // The page does not open: the screen stays on MainPage with exactly one
                    // message.
                    Assert.StartsWith("== MainPage ==", device.Run("tap congestionbut"));
                    Assert.Equal(new[] { "Please check your internet connection." }, device.Messages);
                }
                finally
                {
                    WebRequest.DefaultWebProxy = proxy;
                }
            }
        }

        [Fact]
        public void GetCongestionFillsTheCallersListForOneRoad()
        {
            var device = new Device();
            var links = new List<trafficCongestion>();
            // Phone.Do runs the call on the UI thread, along with everything it starts, so the
            // list is filled when Do returns.
            device.Phone.Do(() => new ThaiTraffyApi().getCongestion("สุขุมวิท", links));
            // Only the road's two links, 201 and 202, are added, and neither has a prediction that
            // can be specified.
            Assert.Equal(new[] { "201 หนาแน่น ไม่สามารถระบุได้", "202 คล่องตัว ไม่สามารถระบุได้" },
                links.Select(l => l.road.linkID + " " + l.congestionType + " " + l.preCongestionType));
        }
    }
}
