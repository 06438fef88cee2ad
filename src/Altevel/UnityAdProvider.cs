using UnityEngine.Advertisements;

namespace Altevel
{
    /// <summary>
    /// Maps ad types to fixed Unity Ads zones. Only Interstitial and Rewarded have a zone.
    /// </summary>
    public class UnityAdProvider : AdProviderBase, IAdProvider
    {
        public const string INTERSTITIAL_ZONE = "defaultZone";
        public const string REWARDED_ZONE = "rewardedVideoZone";

        public string AppIdAndroid = string.Empty;
        public string AppIdIOS = string.Empty;

        public override TypeOfAdNetwork AdNetwork
        {
            get { return TypeOfAdNetwork.UnityAds; }
        }

        public string AppId
        {
            get
            {
#if UNITY_IOS
                return AppIdIOS;
#else
                return AppIdAndroid;
#endif
            }
        }

        /// <summary>
        /// Initialization is skipped on unsupported platforms. HasAd and ShowAd check isSupported
        /// again and report no ad there.
        /// </summary>
        private void Awake()
        {
            if (!Advertisement.isSupported)
                return;

            // Test mode follows IsDebugMode.
            Advertisement.UnityDeveloperInternalTestMode = IsDebugMode;
            Advertisement.Initialize(AppId, IsDebugMode);
        }

        /// <summary>
        /// The Unity Ads SDK only allows you to show one ad at a time.
        /// Ads are cached when you call Show and unloaded when they're finished.
        /// You don't need to call this method.
        /// </summary>
        /// <param name="adType"></param>
        public override void CacheAd(TypeOfAd adType)
        {
        }

        public override bool HasAd(TypeOfAd adType)
        {
            return Advertisement.isSupported && Advertisement.IsReady(ToUnityZone(adType));
        }

        public override bool ShowAd(TypeOfAd adType)
        {
            LogShowAdBegin(adType);

            if (!Advertisement.isSupported)
            {
                HandleShowAdNotImplemented(adType);
                return false;
            }

            // CacheAd does nothing here, so a not-ready ad just aborts with false and the caller
            // has to try again later.
            var adReady = HasAd(adType);

            if (!adReady)
            {
                CacheAd(adType);
                LogShowAdAbort(adType);
                return false;
            }

            var showOptions = new ShowOptions();

            // Only Interstitial and Rewarded get a result callback. Any other type gets no
            // OnAdEnded.
            switch (adType)
            {
                case TypeOfAd.Interstitial:
                    showOptions.resultCallback = HandleInterstitialCallback;
                    break;
                case TypeOfAd.Rewarded:
                    showOptions.resultCallback = HandleRewardedCallback;
                    break;
            }

            var zone = ToUnityZone(adType);
            Advertisement.Show(zone, showOptions);
            // OnAdBegan fires as soon as Show is requested. OnAdEnded comes later from the result
            // callback, including when showing fails.
            OnAdBegan(this, adType);

            LogShowAdEnded(adType, true);

            return true;
        }

        /// <summary>
        /// OnAdEnded fires before the result is read, so listeners see an end for skipped and
        /// failed ads too.
        /// </summary>
        private void HandleInterstitialCallback(ShowResult result)
        {
            OnAdEnded(this, TypeOfAd.Interstitial);

            switch (result)
            {
                case ShowResult.Finished:
                    Log("'{0}' Interstitial Video completed.", this);
                    break;
                case ShowResult.Skipped:
                    Log("'{0}' Interstitial Video skipped.", this);
                    break;
                case ShowResult.Failed:
                    Log("'{0}' Interstitial Video failed to show.", this);
                    break;
            }
        }

        /// <summary>
        /// A reward is granted only on Finished, with amount 0 and the tag "UnityRewarded". Skipped
        /// or failed views end the ad and give nothing.
        /// </summary>
        private void HandleRewardedCallback(ShowResult result)
        {
            OnAdEnded(this, TypeOfAd.Rewarded);

            switch (result)
            {
                case ShowResult.Finished:
                    OnRewardedCompleted(this, 0, "UnityRewarded");
                    Log("'{0}' Rewarded Video completed.", this);
                    break;
                case ShowResult.Skipped:
                    Log("'{0}' Rewarded Video skipped.", this);
                    break;
                case ShowResult.Failed:
                    Log("'{0}' Rewarded Video failed to show.", this);
                    break;
            }
        }

        /// <summary>
        /// Unknown types are logged as errors and map to an empty zone string.
        /// </summary>
        private static string ToUnityZone(TypeOfAd adType)
        {
            switch (adType)
            {
                case TypeOfAd.Interstitial:
                    return INTERSTITIAL_ZONE;
                case TypeOfAd.Rewarded:
                    return REWARDED_ZONE;
                default:
                    KLogger.LogError("'UnityAdProvider' ToUnityZone can't convert AdType '{0}'", adType);
                    return string.Empty;
            }
        }
    }
}
