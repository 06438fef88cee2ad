using System;
using UnityEngine;

namespace Altevel
{
    /// <summary>
    /// Each network is a separate bit so several can be combined; Any is -1, which has every bit
    /// set.
    /// </summary>
    [Flags]
    public enum TypeOfAdNetwork
    {
        /// <summary> Any = -1 </summary>
        Any = -1,
        /// <summary> None = 0 </summary>
        None = 0,
        /// <summary> UnityAds = 1 </summary>
        UnityAds = 1,
        /// <summary> Chartboost = 2 </summary>
        Chartboost = 2,
        /// <summary> Appodeal = 4 </summary>
        Appodeal = 4,
        /// <summary> AdToApp = 8 </summary>
        AdToApp = 8,
        /// <summary> Applovin = 16 </summary>
        Applovin = 16,
        /// <summary> AdColony = 32 </summary>
        AdColony = 32
    }

    /// <summary>
    /// Ad kinds are bit flags, so Interstitial | Rewarded gives 3.
    /// </summary>
    [Flags]
    public enum TypeOfAd
    {
        /// <summary> Fullscreen </summary>
        Interstitial = 1,
        /// <summary> Video with reward </summary>
        Rewarded = 2
    }

    public interface IAdProvider
    {
        event Action<IAdProvider, TypeOfAd> AdBegan;
        event Action<IAdProvider, TypeOfAd> AdEnded;

        /// <summary>
        /// The int and string carry the reward amount and name; ScoreManager adds time on this
        /// event.
        /// </summary>
        event Action<IAdProvider, int, string> RewardedCompleted;

        GameObject gameObject { get; }

        TypeOfAdNetwork AdNetwork { get; }

        bool HasAd(TypeOfAd adType);

        void CacheAllAd();

        void CacheAd(TypeOfAd adType);

        /// <summary>
        /// The returned bool reports whether an ad was shown.
        /// </summary>
        bool ShowAd(TypeOfAd adType);

        /// <summary>
        /// Each provider holds a priority that can be read and set.
        /// </summary>
        int GetPriority();

        void SetPriority(int value);
    }
}
