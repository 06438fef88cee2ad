using UnityEngine;

namespace Altevel
{
    /// <summary>
    /// This is the Chartboost ads logic
    /// </summary>
    public class CbAdProvider : AdProviderBase, IAdProvider
    {
        /// <summary>
        /// Your App’s identifier for Chartboost analytics
        /// </summary>
        [TextArea(1, 1)]
        public string AppKeyAndroid = string.Empty;

        /// <summary>
        /// Your App’s cryptographic signature on Chartboost analytics. Used to validate session requests.
        /// </summary>
        [TextArea(1, 2)]
        public string AppSignAndroid = string.Empty;

        /// <summary>
        /// Your App’s identifier for Chartboost analytics
        /// </summary>
        [TextArea(1, 1)]
        public string AppKeyIOS = string.Empty;

        /// <summary>
        /// Your App’s cryptographic signature on Chartboost analytics. Used to validate session requests.
        /// </summary>
        [TextArea(1, 2)]
        public string AppSignIOS = string.Empty;

        /// <summary>
        /// All three overrides report the network as not defined. ShowAd and HasAd always return
        /// false, so callers never get an ad from this provider.
        /// </summary>
        public override TypeOfAdNetwork AdNetwork
        {
            get { return TypeOfAdNetwork.Chartboost; }
        }

        public override bool ShowAd(TypeOfAd adType)
        {
            HandleNetworkNotDefined("CB");
            return false;
        }

        public override bool HasAd(TypeOfAd adType)
        {
            HandleNetworkNotDefined("CB");
            return false;
        }

        public override void CacheAd(TypeOfAd adType)
        {
            HandleNetworkNotDefined("CB");
        }
    }
}
