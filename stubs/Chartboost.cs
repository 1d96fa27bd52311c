// Stand-in for the Chartboost ad SDK (ChartboostSDK): an ad is shown only when one was cached
// before, and showing prints it. The back key closes a shown ad.
namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        private readonly string name;

        private CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public static class CBExternal
    {
        private static bool interstitialCached;
        private static bool moreAppsCached;
        private static string shown;

        public static void cacheInterstitial(CBLocation location)
        {
            interstitialCached = true;
        }

        public static void showInterstitial(CBLocation location)
        {
            Show(ref interstitialCached, "interstitial", location);
        }

        public static void cacheMoreApps(CBLocation location)
        {
            moreAppsCached = true;
        }

        public static void showMoreApps(CBLocation location)
        {
            Show(ref moreAppsCached, "more apps", location);
        }

        private static void Show(ref bool cached, string ad, CBLocation location)
        {
            if (!cached)
            {
                UnityEngine.Debug.Log("Chartboost: no " + ad + " cached at " + location);
                return;
            }
            cached = false;
            shown = ad;
            UnityEngine.Debug.Log("Chartboost: " + ad + " shown at " + location);
        }

        /// <summary>
        /// Closes the shown ad and answers true; with none shown, answers false.
        /// </summary>
        public static bool onBackPressed()
        {
            if (shown == null)
            {
                return false;
            }
            UnityEngine.Debug.Log("Chartboost: " + shown + " closed");
            shown = null;
            return true;
        }
    }
}
