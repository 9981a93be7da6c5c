using Microsoft.Phone.Marketplace;

namespace ZendaLio.Framework.Services.License
{
    public static class LicenseInfo
    {
        /// <summary>
        /// Asks the phone's Marketplace licence each time, so a purchase counts at once.
        /// </summary>
        public static bool IsTrial
        {
            get { return new LicenseInformation().IsTrial(); }
        }
    }
}
