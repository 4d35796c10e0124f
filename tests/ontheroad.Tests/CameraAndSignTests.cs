/*
 * Each test drives the app through a fresh Device and reads its screen text, checking the camera
 * and sign lists, their search, the image page and the favourites kept for each. Cameras and signs
 * share the same list names on screen, so which button was tapped on MainPage decides what a list
 * holds.
 */
using System.Linq;
using System.Windows;
using Xunit;

namespace ontheroad.Tests
{
    public class CameraAndSignTests
    {
        [Fact]
        public void CameraListLoadsAndSearchKeepsItOnNoMatch()
        {
            var device = new Device();
            device.Run("tap cctvbut");
            // The camera list holds the three cameras of traffy.xml. Items reads the numbered
            // lines printed under the list's name.
            Assert.Equal(3, device.Items("cctvlistbox").Length);
            device.Run("type searchcctvtxtbox Asok", "tap searchcctvbut");
            Assert.Equal(new[] { "  1. Asok Intersection | แยกอโศก | (viewcctvbut) view" }, device.Items("cctvlistbox"));
            // The Thai word matches two cameras, so search looks at both names, and the enter key
            // searches as the button does.
            device.Run("type searchcctvtxtbox แยก", "enter searchcctvtxtbox");
            Assert.Equal(2, device.Items("cctvlistbox").Length);
            // A search with no match shows the message and leaves the last result, two items, in
            // place.
            device.Run("type searchcctvtxtbox Silom", "tap searchcctvbut");
            Assert.Equal("ไม่พบตำแหน่งของกล้อง CCTV ที่ต้องการ", device.Messages.Last());
            Assert.Equal(2, device.Items("cctvlistbox").Length);
        }

        [Fact]
        public void ViewCameraKeepItAsFavouriteViewAndDeleteIt()
        {
            var device = new Device();
            string screen = device.Run("tap cctvbut", "tap cctvlistbox 2 viewcctvbut");
            Assert.StartsWith("== imgresultpage ==\nCCTV\nแยกอโศก\n", screen);
            string[] images = device.Items("imgresultlistbox");
            Assert.Equal(5, images.Length);
            // Each camera image is a 320 by 240 white bitmap: rows of 960 bytes, 960 × 240 =
            // 230400, plus the 54-byte header, gives 230454.
            Assert.All(images, image => Assert.Contains("(230454 bytes)", image));
            // The refreshed screen names the image address of camera 2 five times, once per image.
            Assert.Equal(5, device.Run("tap refreshBtn").Split("getcctvimg&id=2").Length - 1);

            device.Run("tap addtofavbut", "tap addtofavbut");
            Assert.Equal("Already exists.", device.Messages.Last());
            // Answer is used only for boxes with more than an OK button, so this Cancel decides
            // the third add, which ends on the camera list page.
            device.Answer = MessageBoxResult.Cancel;
            screen = device.Run("tap addtofavbut");
            Assert.StartsWith("== cctvlist ==", screen);
            Assert.DoesNotContain("No favourites yet.", screen);
            Assert.Equal(new[] { "  1. แยกอโศก | (viewfavcctvbut) view | (delfavbut) image" }, device.Items("cctvfavlistbox"));

            Assert.StartsWith("== imgresultpage ==\nCCTV\nแยกอโศก\n", device.Run("tap cctvfavlistbox 1 viewfavcctvbut"));
            device.Answer = MessageBoxResult.OK;
            Assert.Contains("No favourites yet.", device.Run("back", "tap cctvfavlistbox 1 delfavbut"));
            Assert.Empty(device.Items("cctvfavlistbox"));
        }

        [Fact]
        public void AddLeavesAFavouritesFileItCannotRead()
        {
            var device = new Device();
            // The saved file holds an id, x, that the app cannot read. The add reports the failed
            // save, yet the list shows only the camera just added, not camera 1 from the file.
            Device.Save("cctvtest10.xaml", "<cctv><id>1</id><id>x</id></cctv>");
            device.Run("tap cctvbut", "tap cctvlistbox 2 viewcctvbut", "tap addtofavbut", "back");
            Assert.Equal("Favourites could not be saved.", device.Messages.Last());
            Assert.Equal(new[] { "  1. อนุสาวรีย์ชัยสมรภูมิ | (viewfavcctvbut) view | (delfavbut) image" }, device.Items("cctvfavlistbox"));
        }

        [Fact]
        public void SignsHaveTheirOwnListImageAndFavourites()
        {
            var device = new Device();
            device.Run("tap intsignbut");
            // Signs reuse the list named cctvlistbox.
            Assert.Equal(3, device.Items("cctvlistbox").Length);
            device.Run("type searchintsigntxtbox เอกมัย", "enter searchintsigntxtbox");
            string screen = device.Run("tap cctvlistbox 1 viewintsignbut");
            Assert.StartsWith("== imgresultpage ==\nINTELLIGENT TRAFFIC SIGNS\nแยกเอกมัย\n", screen);
            // One sign image, 320 by 200; a refresh replaces it.
            Assert.Single(device.Run("tap refreshBtn").Split("getvmsimg&").Skip(1), image => image.Contains("(192054 bytes)"));

            device.Run("tap addtofavbut", "back");
            Assert.Equal(new[] { "  1. แยกเอกมัย | (viewfavintsignbut) view | (delfavbut) image" }, device.Items("cctvfavlistbox"));
            Assert.StartsWith("== imgresultpage ==\nINTELLIGENT", device.Run("tap cctvfavlistbox 1 viewfavintsignbut"));
            device.Run("back", "back", "tap cctvbut");
            // Sign favourites are kept apart, so the camera page's favourite list stays empty.
            Assert.Empty(device.Items("cctvfavlistbox"));
        }
    }
}
