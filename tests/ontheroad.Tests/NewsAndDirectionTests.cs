/*
 * These tests check the news page under a Thai culture, its search by location, and naming a new
 * direction through the input prompt.
 */
using System;
using System.Globalization;
using System.Linq;
using Xunit;

namespace ontheroad.Tests
{
    public class NewsAndDirectionTests
    {
        [Fact]
        public void NewsShowsYesterdaysIncidentsOnly()
        {
            // A phone set to Thai, with its Buddhist calendar and day-first dates.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // The current culture is process-wide, so it is restored in finally.
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            try
            {
                var device = new Device();
                device.Run("tap newsbut");
                Assert.Equal(new[] { "รถชนกันสองคัน", "ซ่อมผิวถนน", "น้ำท่วมขัง" },
                    device.Items("trafficnewslistbox").Select(item => item.Substring(5, item.IndexOf(" | ", StringComparison.Ordinal) - 5)));
                Assert.Contains("  1. รถชนกันสองคัน | แยกอโศก | รถเก๋งชนท้ายรถกระบะ ปิดหนึ่งช่องจราจร", device.Phone.Screen);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void NewsSearchByLocation()
        {
            var device = new Device();
            device.Run("tap newsbut", "type searchwheretxtbox พระราม", "tap searchwherebut");
            Assert.Single(device.Items("trafficnewslistbox"), item => item.Contains("ถนนพระราม 4"));
            // No match empties the list and shows Not found; a later match clears the message.
            Assert.Contains("Not found.", device.Run("type searchwheretxtbox สีลม", "enter searchwheretxtbox"));
            Assert.Empty(device.Items("trafficnewslistbox"));
            Assert.DoesNotContain("Not found.", device.Run("type searchwheretxtbox แยก", "enter searchwheretxtbox"));
            Assert.Equal(2, device.Items("trafficnewslistbox").Length);
        }

        [Fact]
        public void NewDirectionTakesTheConfirmedName()
        {
            var device = new Device();
            device.PromptAnswer = "บ้าน - ที่ทำงาน";
            Assert.Contains("MY DIRECTION\nบ้าน - ที่ทำงาน\n", device.Run("tap directionbut", "tap newdirectionbut"));
            // A null answer cancels the prompt, and the name given before stays.
            device.PromptAnswer = null;
            Assert.Contains("MY DIRECTION\nบ้าน - ที่ทำงาน\n", device.Run("tap newdirectionbut"));
            Assert.StartsWith("== MainPage ==", device.Run("tap addbut"));
        }
    }
}
