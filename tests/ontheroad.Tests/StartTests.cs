/*
 * These tests check the app's MD5 code and session key, a start against the in-process server,
 * navigation from MainPage, and the app's exit when its first download fails.
 */
using System;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace ontheroad.Tests
{
    public class StartTests
    {
        static string Md5(string text) => Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));

        [Fact]
        public void MD5CoreGivesTheDigestOfTheUtf8Bytes()
        {
            // These are the known MD5 digests of the empty string and of abc.
            Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", MD5Core.GetHashString(""));
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5Core.GetHashString("abc"));
            // More than 55 bytes: the length goes into a second block.
            string thai = "ถนนพหลโยธินช่วงอนุสาวรีย์ชัยสมรภูมิ";
            Assert.True(Encoding.UTF8.GetByteCount(thai) > 55);
            Assert.Equal(Md5(thai), MD5Core.GetHashString(thai));
        }

        [Fact]
        public void SessionKeyIsTheTwoHashesAndIsKept()
        {
            var traffy = new Traffy();
            string key = traffy.getsessionkey("4711");
            // With rd 4711, the key is md5 of the app id plus rd, followed by md5 of the hidden
            // key plus rd, and getsessionkey also stores it.
            Assert.Equal(Md5("YOUR_APP_ID4711") + Md5("YOUR_HIDDEN_KEY4711"), key);
            Assert.Equal(key, traffy.sessionkey);
        }

        [Fact]
        public void StartGetsAKeyTheServerAccepts()
        {
            var device = new Device();
            Assert.DoesNotContain("Loading...", device.Phone.Screen);
            // The real host stays in the URL and the proxy setting carries the request to the
            // in-process server, which answers 403 for a key it rejects.
            string vms = new WebClient().DownloadString("http://api.traffy.in.th/apis/apitraffy.php?api=getVMS&appid=" +
                App.traf.appid + "&key=" + App.traf.sessionkey);
            Assert.Contains("<vms ", vms);
        }

        [Fact]
        public void MainPageOpensEveryPageAndBackReturns()
        {
            var device = new Device();
            foreach (var (button, page) in new[] { ("congestionbut", "trfCongestion"), ("cctvbut", "cctvlist"), ("intsignbut", "intsignlist"),
                ("newsbut", "trfNews"), ("directionbut", "mydirection"), ("helpbut", "about") })
            {
                Assert.StartsWith("== " + page + " ==", device.Run("tap " + button));
                Assert.StartsWith("== MainPage ==", device.Run("back"));
            }
            // Back on MainPage ends the app.
            device.Run("back");
            Assert.Equal("closed by the back key", device.Phone.App.Ended);
        }

        [Fact]
        public void FailedDownloadShowsTheConnectionMessageAndLeaves()
        {
            var stopped = Device.StartServer();
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // The proxy is pointed at the server before it stops and before the Device starts, so
            // the startup download fails and the app closes after its message.
            WebRequest.DefaultWebProxy = new WebProxy(stopped.Urls.First());
            stopped.StopAsync().GetAwaiter().GetResult();
            try
            {
                var device = new Device();
                Assert.Equal(new[] { "Please check your internet connection." }, device.Messages);
                Assert.Equal("closed by the back key", device.Phone.App.Ended);
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
            }
        }
    }
}
