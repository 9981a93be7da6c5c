/*
 * Runs the app with and without a device name and checks the first-run calibration, the settings
 * pickers and the calibration view's buttons by what the printed screens and messages show. A
 * device name found on the first run calibrates at once, an unknown one asks whether to calibrate,
 * and no name skips the question. Units chosen in settings outlive a restart, while the background
 * does not.
 */
using System.Linq;
using Xunit;

namespace PocketRuler.Tests
{
    public class SettingsTests
    {
        [Theory]
        [InlineData("lumia 800", "", "Autocalibration completed successfully!", "MainPage", "\"4.02\"")]
        [InlineData("Contoso Phone", "ok", "Unknown device, would you like to calibrate Pocket Ruler?", "CalibrationView", null)]
        [InlineData("Contoso Phone", "cancel", "Unknown device, would you like to calibrate Pocket Ruler?", "MainPage", "\"4.33\"")]
        [InlineData(null, "", null, "MainPage", "\"4.33\"")]
        public void FirstRunCalibratesByDeviceName(string deviceName, string answer, string message, string page, string reading)
        {
            string output = Session.Install(deviceName, answer);
            string screen = Session.Screens(output).Last();

            if (message == null)
                Assert.DoesNotContain("-- message", output);
            else Assert.Contains(message, output);
            Assert.StartsWith(page, screen);
            // Read gives null in the CalibrationView case, whose screen has no such reading.
            Assert.Equal(reading, Session.Read(screen, "rightTextValue.tb1"));
        }

        [Fact]
        public void SettingsChangeUnitsAndBackgroundOfTheRuler()
        {
            string screen = Session.Screens(Session.Install(null, Session.Unlock, "tap btnSettings", "pick lpTopRulerPicker 1",
                "pick lpBottomRulerPicker 0", "pick lpBackgroundPicker 1", "back")).Last();

            Assert.Equal("bg_gold.jpg at x=0", Session.Read(screen, "imgBackground"));
            Assert.Equal("\"inch\"", Session.Read(screen, "rightText.tb1"));
            Assert.Equal("\"1.71\"", Session.Read(screen, "rightTextValue.tb1"));
            // The top scale, CMScroll, now carries inch marks numbered 0 to 8.
            Assert.EndsWith("scale 0 1 2 3 4 5 6 7 8", Session.Read(screen, "CMScroll"));
            Assert.Equal("\"cm\"", Session.Read(screen, "leftText.tb1"));
            Assert.Equal("\"4.33\"", Session.Read(screen, "leftTextValue.tb1"));

            // Units are kept for the next start; the background is not.
            screen = Session.Screens(Session.Start(null)).Last();
            Assert.Equal("bg_silver.jpg at x=0", Session.Read(screen, "imgBackground"));
            Assert.Equal("\"inch\"", Session.Read(screen, "rightText.tb1"));
        }

        [Fact]
        public void CalibrationInInchesSetsTheScaleAndGoesBack()
        {
            // The whole selector goes down three to 2 and the sixteenths up eight to 8/16, giving
            // the 2 8/16 inches named below.
            string[] screens = Session.Screens(Session.Install(null, Session.Unlock, "tap btnSettings", "tap btnCalibrate",
                "flick unitSelector 1", "flick wholeSelector -3", "flick inchFractionSelector 8", "tap btnOK", "back"));

            Assert.Equal("5.4", Session.Read(screens[4], "wholeSelector") + "." + Session.Read(screens[4], "cmFractionSelector"));
            Assert.Equal("0/16", Session.Read(screens[5], "inchFractionSelector"));
            Assert.Null(Session.Read(screens[5], "cmFractionSelector"));
            // screens[8] follows tap btnOK, which leaves the calibration view for SettingsView.
            Assert.StartsWith("SettingsView", screens[8]);
            // 500 px measured as 2 8/16 inches.
            Assert.Equal("\"5.08\"", Session.Read(screens[9], "rightTextValue.tb1"));
        }

        [Theory]
        [InlineData(null, "tap btnOK", "SettingsView", "\"4.32\"")]
        [InlineData(null, "tap btnCANCEL", "SettingsView", "\"4.33\"")]
        [InlineData("Lumia 710", "tap btnOK\ntap btnCalibrate\ntap btnResetToDefault", "SettingsView", "\"4\"")]
        [InlineData("Contoso Phone", "tap btnResetToDefault", "CalibrationView", "\"4.33\"")]
        public void CalibrationButtonsSetOrKeepTheScale(string deviceName, string button, string page, string reading)
        {
            // Install spends the first run with no input, so its saved settings are already in the
            // store when Start below plays the scripted inputs.
            Session.Install(deviceName);
            string output = Session.Start(deviceName, Session.Unlock, "tap btnSettings", "tap btnCalibrate", button, "back", "back");
            string[] screens = Session.Screens(output);

            // screens[5] follows the first line of button; in the third case that line is tap
            // btnOK.
            Assert.StartsWith(page, screens[5]);
            // The no-default message is printed exactly when reset leaves the user on
            // CalibrationView, as for the unknown device name.
            Assert.Equal(page == "CalibrationView", output.Contains("There is no default value for your device in our database"));
            Assert.Equal(reading, Session.Read(screens.Last(), "rightTextValue.tb1"));
        }
    }
}
