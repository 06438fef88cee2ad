/*
 * Button handler that shows an ad if one is loaded and otherwise activates a fallback object.
 * Clicks are ignored while that object is active.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Altevel
{
    internal class GuiAdManualCallback : GuiAdBase
    {
        public GameObject CallBackObject;

        private void Awake()
        {
            // Looks up the Button at Awake and does not require one to be present.
            var btn = GetComponent<Button>();
            btn.onClick.AddListener(OnButtonClick);
        }

        private void OnButtonClick()
        {
            if (CallBackObject.activeSelf) return;

            // Only loaded state is checked here; relax-time rules are left to AdManager.ShowAd
            // through CheckAdShowPeriod.
            if (AdManager.Instance.HasAd(AdType))
                AdManager.Instance.ShowAd(AdType, PrefferedNetwork, AdTag, CheckAdShowPeriod);
            else
                ShowCallback();
        }

        private void ShowCallback()
        {
            CallBackObject.SetActive(true);
        }
    }
}
