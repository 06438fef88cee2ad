/*
 * Debug overlay with two IMGUI buttons that request a rewarded ad or an interstitial from any
 * network.
 */
using UnityEngine;

namespace Altevel
{
    public class GuiAdDemo : MonoBehaviour
    {
        private void OnGUI()
        {
            GUI.skin.button.fontSize = (int) (0.05f * Screen.height);
            var rect = new Rect(0.1f * Screen.width, 0.9f * Screen.height, 0.4f * Screen.width, 0.1f * Screen.height);
            // Negative spacing moves the second button upward. The first sits at 90% of screen
            // height and the second at 75%.
            var space = -rect.height * 1.5f;

            if (GUI.Button(rect, "Show Rewarded"))
                AdManager.Instance.ShowAd(TypeOfAd.Rewarded, TypeOfAdNetwork.Any, string.Empty, false);

            rect.y += space;

            if (GUI.Button(rect, "Show Interstitial"))
                AdManager.Instance.ShowAd(TypeOfAd.Interstitial, TypeOfAdNetwork.Any, string.Empty, false);
        }
    }
}
