/*
 * Base class for ad UI components: holds which ad to request and passes the settings to AdManager
 * on Show.
 */
using UnityEngine;

namespace Altevel
{
    public class GuiAdBase : MonoBehaviour
    {
        public TypeOfAd AdType = TypeOfAd.Interstitial;
        public TypeOfAdNetwork PrefferedNetwork = TypeOfAdNetwork.Any;
        public string AdTag = string.Empty;
        public bool CheckAdShowPeriod = true;

        public virtual void Show()
        {
            // Forwards all four inspector settings to AdManager.Instance without checking
            // availability first.
            AdManager.Instance.ShowAd(AdType, PrefferedNetwork, AdTag, CheckAdShowPeriod);
        }
    }
}
