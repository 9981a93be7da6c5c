/*
 * Drives the ruler app through Session. Install or Start produces a text transcript, Screens
 * splits it into screen dumps, and Read picks one element's text out of a dump. The first two
 * tests check the fresh landscape main page, and that settings made in one run survive a later
 * Start with the same device string. The last test exercises the shadow text control alone.
 */
using System.Linq;
using System.Windows.Controls;
using Xunit;
using ZendaLio.Phone.Selvovio.Controls;

namespace PocketRuler.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsBothScalesWithTheirUnitsAndReadings()
        {
            string screen = Session.Screens(Session.Install(null)).Last();

            Assert.StartsWith("MainPage (LandscapeLeft)", screen);
            Assert.Equal("bg_silver.jpg at x=0", Session.Read(screen, "imgBackground"));
            // Enumerable.Range(0, 21) gives the centimetre labels 0 through 20, and Range(0, 9)
            // below gives the inch labels 0 through 8, each joined by single spaces.
            Assert.Equal("offset 0 of 1046; scale " + string.Join(" ", Enumerable.Range(0, 21)), Session.Read(screen, "CMScroll"));
            Assert.Equal("offset 0 of 1075.54; scale " + string.Join(" ", Enumerable.Range(0, 9)), Session.Read(screen, "INCHScroll"));
            Assert.Equal("\"cm\"", Session.Read(screen, "rightText.tb1"));
            Assert.Equal("\"4.33\"", Session.Read(screen, "rightTextValue.tb1"));
            Assert.Equal("\"inch\"", Session.Read(screen, "leftText.tb1"));
            Assert.Equal("\"1.71\"", Session.Read(screen, "leftTextValue.tb1"));
        }

        [Fact]
        public void CalibrationAndUnitsAreKeptForTheNextStart()
        {
            Session.Install("Lumia 800", Session.Unlock, "tap btnSettings", "pick lpTopRulerPicker 1", "back");

            string output = Session.Start("Lumia 800");
            string screen = Session.Screens(output).Last();

            // This word being absent from the second start's transcript is what shows the saved
            // calibration was reused rather than run again.
            Assert.DoesNotContain("Autocalibration", output);
            Assert.Equal("\"inch\"", Session.Read(screen, "rightText.tb1"));
            Assert.Equal("\"1.58\"", Session.Read(screen, "rightTextValue.tb1"));
            Assert.Equal("\"1.58\"", Session.Read(screen, "leftTextValue.tb1"));
        }

        [Fact]
        public void ClearingAShadowTextClearsWhatItShows()
        {
            var text = new DropShadowTextBlock { Text = "cm" };

            text.Text = null;

            // Setting Text to null must leave the inner tb1 with an empty string.
            Assert.Equal("", ((TextBlock)text.FindName("tb1")).Text);
        }
    }
}
