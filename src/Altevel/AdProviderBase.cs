/*
 * Gives ad network providers their shared half as an abstract MonoBehaviour implementing
 * IAdProvider. A subclass names its network and checks, caches and shows each ad kind. This base
 * adds the events, a priority kept in a serialized field, CacheAllAd, log helpers and event
 * raisers. C# lets only this class invoke the events, so subclasses fire AdBegan, AdEnded and
 * RewardedCompleted through the protected On methods. Log lines go out only while IsLogEnabled is
 * set, but the two warnings ignore it.
 */
using System;
using UnityEngine;

namespace Altevel
{
    /// <summary>
    /// Base of the ad network providers: events, priority, caching of both ad kinds and the log
    /// lines the providers share.
    /// </summary>
    public abstract class AdProviderBase : MonoBehaviour, IAdProvider
    {
        public event Action<IAdProvider, TypeOfAd> AdBegan;
        public event Action<IAdProvider, TypeOfAd> AdEnded;
        public event Action<IAdProvider, int, string> RewardedCompleted;

        public bool IsDebugMode;
        public bool IsLogEnabled;

        /// <summary>
        /// Serialized so it can be set in the Inspector; GetPriority and SetPriority read and write
        /// it with no range check.
        /// </summary>
        [SerializeField]
        private int priority;

        public abstract TypeOfAdNetwork AdNetwork { get; }

        public abstract bool HasAd(TypeOfAd adType);

        public abstract void CacheAd(TypeOfAd adType);

        public abstract bool ShowAd(TypeOfAd adType);

        /// <summary>
        /// Caches the interstitial kind first, then the rewarded kind, each through the subclass's
        /// CacheAd.
        /// </summary>
        public void CacheAllAd()
        {
            CacheAd(TypeOfAd.Interstitial);
            CacheAd(TypeOfAd.Rewarded);
        }

        public int GetPriority()
        {
            return priority;
        }

        public void SetPriority(int value)
        {
            priority = value;
        }

        /// <summary>
        /// Written only while logging is on.
        /// </summary>
        protected void Log(string format, params object[] args)
        {
            if (IsLogEnabled)
            {
                KLogger.LogFormat(format, args);
            }
        }

        protected void LogShowAdBegin(TypeOfAd adType)
        {
            Log("'{0}' ShowAd '{1}' begins.", AdNetwork, adType);
        }

        protected void LogShowAdAbort(TypeOfAd adType)
        {
            Log("'{0}' ShowAd '{1}' aborted: no ad is ready.", AdNetwork, adType);
        }

        protected void LogShowAdEnded(TypeOfAd adType, bool isShown)
        {
            Log("'{0}' ShowAd '{1}' ended, shown: {2}.", AdNetwork, adType, isShown);
        }

        protected void HandleShowAdNotImplemented(TypeOfAd adType)
        {
            KLogger.LogWarning("'{0}' can't show '{1}' on this platform.", AdNetwork, adType);
        }

        protected void HandleNetworkNotDefined(string networkDefine)
        {
            KLogger.LogWarning("'{0}' network is not built in: define '{1}' to use it.", AdNetwork, networkDefine);
        }

        protected void OnAdBegan(IAdProvider provider, TypeOfAd adType)
        {
            // Copying the event to a local before the null check keeps the call from landing on a
            // handler list that another thread emptied between the check and the call.
            var handler = AdBegan;
            if (handler != null) handler(provider, adType);
        }

        protected void OnAdEnded(IAdProvider provider, TypeOfAd adType)
        {
            var handler = AdEnded;
            if (handler != null) handler(provider, adType);
        }

        protected void OnRewardedCompleted(IAdProvider provider, int amount, string name)
        {
            var handler = RewardedCompleted;
            if (handler != null) handler(provider, amount, name);
        }
    }
}
