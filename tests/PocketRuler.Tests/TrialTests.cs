/*
 * Checks the unpaid and paid start-up paths, choosing between them through the static
 * LicenseInformation.Paid flag, which both tests share.
 */
using System.Linq;
using Microsoft.Phone.Marketplace;
using Xunit;

namespace PocketRuler.Tests
{
    public class TrialTests
    {
        [Fact]
        public void UnpaidRulerWaitsBehindTheBuyPopup()
        {
            // Each step adds one screen after the install's own. So screens[0] is the fresh start,
            // [3] follows wait 18, and [5] follows tapping Continue. The countdown falls from 19
            // to 1 after waiting 18, and one more wait replaces the timer with the button.
            string output = Session.Install(null, "tap btnBuy", "tap btnSettings", "wait 18", "wait 1", "tap btnContinue");
            string[] screens = Session.Screens(output);

            Assert.Contains("-- Marketplace: the app's details page opened --", output);
            Assert.Contains("(btnSettings takes no input)", output);
            Assert.Equal("(takes no input)", Session.Read(screens[0], "main"));
            Assert.Equal("\"19\"", Session.Read(screens[0], "buyPopup.txtTime"));
            Assert.Equal("\"1\"", Session.Read(screens[3], "buyPopup.txtTime"));
            Assert.Null(Session.Read(screens[3], "buyPopup.btnContinue"));
            Assert.Null(Session.Read(screens[4], "buyPopup.txtTime"));
            Assert.Equal("[Continue]", Session.Read(screens[4], "buyPopup.btnContinue"));
            Assert.Null(Session.Read(screens[5], "main"));
            Assert.DoesNotContain("buyPopup", screens[5]);
        }

        [Fact]
        public void PaidRulerOpensWithoutThePopup()
        {
            LicenseInformation.Paid = true;
            try
            {
                string screen = Session.Screens(Session.Install(null)).Last();

                Assert.DoesNotContain("buyPopup", screen);
                Assert.Null(Session.Read(screen, "main"));
            }
            finally
            {
                // Resetting the flag in finally keeps it unpaid for other tests, even when an
                // assertion above fails.
                LicenseInformation.Paid = false;
            }
        }
    }
}
