/*
 * Shows an ad on every third click across all these buttons, because the counter is static and so
 * shared by every instance.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Altevel
{
    public class OnePerThreeAdsButton : GuiAdBase
    {
        static int count;

        private void Awake()
        {
            Button button = GetComponent<Button>();
            button.onClick.AddListener( ShowInterstitialOnePerThree );
        }

        public void ShowInterstitialOnePerThree()
        {
            count++;
            if (count % 3 == 0)
                Singleton<AdManager>.Instance.ShowAd(AdType, PrefferedNetwork, AdTag, CheckAdShowPeriod);
        }
    }
}
