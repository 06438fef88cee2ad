using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Altevel
{
    /// <summary>
    /// Holds the ad providers on its GameObject, kept across scene loads, and shows ads through
    /// them by network and priority, keeping a pause between ads of one type.
    /// </summary>
    public class AdManager : Singleton<AdManager>
    {
        public event Action<IAdProvider, int, string> RewardedCompleted;

        [Header("Seconds between ads of a type")]
        public float InterstitialRelaxTime = 30;
        public float RewardedRelaxTime = 30;

        private IAdProvider[] providers = new IAdProvider[0];
        private readonly Dictionary<TypeOfAd, float> lastShowTime = new Dictionary<TypeOfAd, float>();

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
            providers = GetComponents<IAdProvider>().OrderByDescending(provider => provider.GetPriority()).ToArray();
            foreach (var provider in providers)
            {
                provider.RewardedCompleted += OnRewardedCompleted;
            }
        }

        private void Start()
        {
            foreach (var provider in providers)
            {
                provider.CacheAllAd();
            }
        }

        public bool HasAd(TypeOfAd adType)
        {
            return providers.Any(provider => provider.HasAd(adType));
        }

        /// <summary>
        /// Tries the providers of the preferred networks, highest priority first, and shows the
        /// first that has an ad; false while the pause after the last ad has not elapsed.
        /// </summary>
        public bool ShowAd(TypeOfAd adType, TypeOfAdNetwork preferredNetwork, string tag, bool checkPeriod)
        {
            if (checkPeriod && !IsRelaxTimeElapsed(adType))
            {
                return false;
            }

            foreach (var provider in providers.Where(p => (p.AdNetwork & preferredNetwork) != 0).OrderByDescending(p => p.GetPriority()))
            {
                if (provider.HasAd(adType) && provider.ShowAd(adType))
                {
                    lastShowTime[adType] = Time.realtimeSinceStartup;
                    KLogger.LogFormat("AdManager: '{0}' shown by '{1}', tag '{2}'.", adType, provider.AdNetwork, tag);
                    return true;
                }
            }
            return false;
        }

        public bool IsRelaxTimeElapsed(TypeOfAd adType)
        {
            float lastTime;
            if (!lastShowTime.TryGetValue(adType, out lastTime))
            {
                return true;
            }
            float relaxTime = adType == TypeOfAd.Rewarded ? RewardedRelaxTime : InterstitialRelaxTime;
            return Time.realtimeSinceStartup - lastTime >= relaxTime;
        }

        private void OnRewardedCompleted(IAdProvider provider, int amount, string name)
        {
            var handler = RewardedCompleted;
            if (handler != null) handler(provider, amount, name);
        }
    }
}
