namespace AppodealAds.Unity.Common
{
    /// <summary>
    /// Interface for listen banner events
    /// </summary>
    public interface IBannerAdListener
    {
        /// <summary><para> Called when the banner loaded successfully.</para></summary>
        void onBannerLoaded();

        /// <summary><para> Called when the request to download an ad has failed to load.</para></summary>
        void onBannerFailedToLoad();

        /// <summary><para> Called after banner successfully presented.</para></summary>
        void onBannerShown();

        /// <summary><para> Called after the banner has been clicked.</para></summary>
        void onBannerClicked();
    }
}
