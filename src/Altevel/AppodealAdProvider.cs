/*
 * Ad provider for one network: HasAd, CacheAd and ShowAd each call HandleNetworkNotDefined and
 * then report no ad, so ShowAd returns false. The on* methods have callback-style names. Most are
 * empty; the rest log and forward to the base class events OnAdBegan, OnAdEnded and
 * OnRewardedCompleted. The inspector fields hold per-platform app keys and a list of network
 * names.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Altevel
{
    public class AppodealAdProvider : AdProviderBase
    {
        //https://www.appodeal.com/
        [TextArea(1, 2)]
        public string AppKeyAndroid = string.Empty;

        [TextArea(1, 2)]
        public string AppKeyIOS = string.Empty;

		/// <summary>
		/// Entries should be names from the tooltip list; the shown code does not check them.
		/// </summary>
		[Tooltip("Available parameters: \r\namazon_ads, \r\napplovin, \r\nchartboost, \r\nmopub, \r\nunity_ads, \r\nmailru, \r\nfacebook, \r\nadcolony, \r\nvungle, \r\nliverail, \r\nyandex, \r\nstartapp, \r\ninmobi, \r\navocarrot, \r\nflurry, \r\npubnative.")]
		public List<string> DiasbledNetworks = new List<string>();

		public override TypeOfAdNetwork AdNetwork
        {
            get { return TypeOfAdNetwork.Appodeal; }
        }

        /// <summary>
        /// Always returns false, so a caller that checks HasAd first never reaches ShowAd for this
        /// provider.
        /// </summary>
        public override bool HasAd(TypeOfAd adType)
        {
            HandleNetworkNotDefined("APPODEAL");
            return false;
        }

        public override void CacheAd(TypeOfAd adType)
        {
            HandleNetworkNotDefined("APPODEAL");
        }

        public override bool ShowAd(TypeOfAd adType)
        {
            HandleNetworkNotDefined("APPODEAL");
            return false;
        }

        public void onBannerLoaded()
        {
        }

        public void onBannerFailedToLoad()
        {
        }

        public void onBannerShown()
        {
        }

        public void onBannerClicked()
        {
        }

        public void onInterstitialLoaded()
        {
        }

        public void onInterstitialFailedToLoad()
        {
        }

        public void onInterstitialShown()
        {
            Log("Interstitial opened");
        }

        /// <summary>
        /// Closing an interstitial raises OnAdEnded. Opening one only logs, so listeners get an end
        /// with no matching begin for this type.
        /// </summary>
        public void onInterstitialClosed()
        {
            Log("Interstitial closed");
            OnAdEnded(this, TypeOfAd.Interstitial);
        }

        public void onInterstitialClicked()
        {
        }

        public void onVideoLoaded()
        {
        }

        public void onVideoFailedToLoad()
        {
        }

        public void onVideoShown()
        {
            Log("Video opened");
        }

        /// <summary>
        /// Ends with TypeOfAd.Interstitial, so listeners see a closed video as an interstitial
        /// ending.
        /// </summary>
        public void onVideoClosed()
        {
            Log("Video closed");
            OnAdEnded(this, TypeOfAd.Interstitial);
        }

        public void onVideoFinished()
        {
        }

        public void onRewardedVideoLoaded()
        {
        }

        public void onRewardedVideoFailedToLoad()
        {
            Log("Rewarded Video failed");
        }

        /// <summary>
        /// Rewarded video is the only type here that raises OnAdBegan, and onRewardedVideoClosed
        /// closes it with OnAdEnded.
        /// </summary>
        public void onRewardedVideoShown()
        {
            Log("Rewarded Video opened");
            OnAdBegan(this, TypeOfAd.Rewarded);
        }

        public void onRewardedVideoClosed()
        {
            Log("Rewarded Video closed");
            OnAdEnded(this, TypeOfAd.Rewarded);
        }

        /// <summary>
        /// Passes the reward amount and info through unchanged. This is separate from
        /// onRewardedVideoClosed, which raises the end event.
        /// </summary>
        public void onRewardedVideoFinished(int amount, string rewardInfo)
        {
            OnRewardedCompleted(this, amount, rewardInfo);
        }
    }
}
