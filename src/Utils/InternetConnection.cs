using System;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using ManagedCommon.Utils.Tracing;

namespace SetUp.Utils
{
    /// <summary>
    /// Whether the contact services can be reached, and the WebBrowser control's add-on setting.
    /// </summary>
    static class InternetConnection
    {
        private const string kYahooHost = "api.login.yahoo.com";
        private const string kGoogleHost = "www.google.com";
        private const int kPingTimeout = 3000;
        private const int FEATURE_ADDON_MANAGEMENT = 13;
        private const int SET_FEATURE_ON_PROCESS = 0x2;

        [DllImport("urlmon.dll")]
        private static extern int CoInternetSetFeatureEnabled(int featureEntry, int flags, bool enable);

        public static bool isYahooAccessible()
        {
            return isAccessible(kYahooHost);
        }

        public static bool isGoogleAccessible()
        {
            return isAccessible(kGoogleHost);
        }

        /// <summary>
        /// The machine is on a network and the host answers a ping.
        /// </summary>
        private static bool isAccessible(string host)
        {
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                return false;
            }
            try
            {
                using (Ping ping = new Ping())
                {
                    return ping.Send(host, kPingTimeout).Status == IPStatus.Success;
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Info(host + " is not reachable: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Turns add-on management off for the WebBrowser controls of this process, so the host's
        /// browser add-ons run in them again once the sign-in and video windows are done.
        /// </summary>
        public static void allowAddonsToRunOnWebBrowserControl()
        {
            int result = CoInternetSetFeatureEnabled(FEATURE_ADDON_MANAGEMENT, SET_FEATURE_ON_PROCESS, false);
            TraceMessage.Info("Add-ons allowed on the WebBrowser control: " + result);
        }
    }
}
