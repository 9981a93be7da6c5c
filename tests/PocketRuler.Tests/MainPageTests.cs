/*
 * Runs the main ruler screen through Session and checks what the printed screens show for named
 * elements: dragging and tapping the marker, scrolling a scale, the lock button and turning to
 * landscape right. One screen is printed at start and one after each input line. So after
 * Session.Unlock's two lines, screens[3] is the screen after a test's first own input.
 */
using System.Linq;
using Xunit;

namespace PocketRuler.Tests
{
    public class MainPageTests
    {
        [Fact]
        public void DraggingTheMarkerReadsBothScalesAndStopsAtTheEdges()
        {
            // The marker starts at x=352, as the lock test's unmoved marker shows, so dragging 100
            // puts it at 452.
            string[] screens = Session.Screens(Session.Install(null, Session.Unlock, "drag slider 100", "drag slider 396", "drag slider -500"));

            // 100 px right: the top scale reads 500 px from its left edge, the bottom one 300 px from its right.
            Assert.Equal("\"5.42\"", Session.Read(screens[3], "rightTextValue.tb1"));
            Assert.Equal("\"1.28\"", Session.Read(screens[3], "leftTextValue.tb1"));
            Assert.Equal("slider.png at x=452", Session.Read(screens[3], "slider"));
            // 848 and -48 are out of bounds: the marker stays.
            Assert.Equal("slider.png at x=452", Session.Read(screens[4], "slider"));
            Assert.Equal("slider.png at x=452", Session.Read(screens[5], "slider"));
            Assert.Equal("\"5.42\"", Session.Read(screens[5], "rightTextValue.tb1"));
        }

        /// <summary>
        /// In the third case the bottom scale is first set to its first unit, the one SettingsTests
        /// shows as cm. Scrolling INCHScroll 300 then gives the 7.58 that scrolling CMScroll gave
        /// in the first case.
        /// </summary>
        [Theory]
        [InlineData("", "scroll CMScroll 300", "rightTextValue.tb1", "\"7.58\"")]
        [InlineData("", "scroll INCHScroll 300", "leftTextValue.tb1", "\"2.99\"")]
        [InlineData("tap btnSettings\npick lpBottomRulerPicker 0\nback\ntap btnContinue", "scroll INCHScroll 300", "leftTextValue.tb1", "\"7.58\"")]
        public void ScrollingAScaleAddsItsOffsetToItsReading(string setUp, string scroll, string reading, string expected)
        {
            // Empty set-up strings are dropped, so no blank input line reaches the device.
            string screen = Session.Screens(Session.Install(null, new[] { Session.Unlock, setUp, scroll }.Where(i => i.Length > 0).ToArray())).Last();

            // A scale reads as its offset, then " of " and more; only the offset is compared.
            Assert.Equal("offset 300", Session.Read(screen, scroll.Split(' ')[1]).Split(" of ")[0]);
            Assert.Equal(expected, Session.Read(screen, reading));
        }

        [Fact]
        public void LockStopsScalesAndMarkerUntilTappedAgain()
        {
            string output = Session.Install(null, Session.Unlock, "tap btnLock", "scroll CMScroll 300", "drag slider 100", "tap btnLock", "drag slider 100");
            string[] screens = Session.Screens(output);

            Assert.Contains("(CMScroll takes no input)", output);
            // With the lock on, neither the scroll nor the drag moved anything: the reading is
            // still 4.33 and the marker still at 352.
            Assert.Equal("\"4.33\"", Session.Read(screens[5], "rightTextValue.tb1"));
            Assert.Equal("slider.png at x=352", Session.Read(screens[5], "slider"));
            // After the second tap on btnLock, dragging 100 gives the same 5.42 as in the drag
            // test.
            Assert.Equal("\"5.42\"", Session.Read(screens[7], "rightTextValue.tb1"));
        }

        [Fact]
        public void TappingTheMarkerMeasuresBetweenTwoMarkers()
        {
            string[] screens = Session.Screens(Session.Install(null, Session.Unlock, "tap slider", "tap slider"));

            // The first tap adds a second marker 200 px right of the first and arrows on both
            // scales; the second tap removes it, and the reading goes back to 4.33.
            Assert.Equal("slider.png at x=552", Session.Read(screens[3], "slider2"));
            Assert.NotNull(Session.Read(screens[3], "imgArrowCm"));
            Assert.NotNull(Session.Read(screens[3], "imgArrowInch"));
            Assert.Equal("\"2.17\"", Session.Read(screens[3], "rightTextValue.tb1"));
            Assert.Equal("\"0.85\"", Session.Read(screens[3], "leftTextValue.tb1"));
            Assert.Null(Session.Read(screens[4], "slider2"));
            Assert.Equal("\"4.33\"", Session.Read(screens[4], "rightTextValue.tb1"));
        }

        [Fact]
        public void TurningToLandscapeRightTurnsTheLayoutOver()
        {
            string[] screens = Session.Screens(Session.Install(null, "turn right", "turn portrait", "turn left"));

            Assert.StartsWith("MainPage (LandscapeRight)", screens[1]);
            Assert.Equal("turned 180", Session.Read(screens[1], "LayoutRoot"));
            // Portrait does not turn the page. It keeps LandscapeRight because the frame's Turn
            // holds a page in its own orientation when the page does not support the device's.
            Assert.StartsWith("MainPage (LandscapeRight)", screens[2]);
            Assert.Equal("turned 180", Session.Read(screens[2], "LayoutRoot"));
            Assert.Equal("turned 0", Session.Read(screens[3], "LayoutRoot"));
        }
    }
}
