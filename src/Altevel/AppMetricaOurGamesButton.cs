/*
 * On each click of the Button on this object, reports OUR_GAME_CLICK with the bundle id of the
 * preview shown by the enclosing UIOurGamesPopup, which Start looks up once.
 */
using UnityEngine;

namespace Altevel
{
    public class AppMetricaOurGamesButton : MonoBehaviour
    {
        private UIOurGamesPopup ourGames;
        void Start()
        {
            UnityEngine.UI.Button button = GetComponent<UnityEngine.UI.Button>();
            button.onClick.AddListener(OnOurGamesClick);
            ourGames = GetComponentInParent<UIOurGamesPopup>();
        }

        private void OnOurGamesClick()
        {
            Singleton<PizzaAppMetrica>.Instance.ReportEvent("OUR_GAME_CLICK", ourGames.GetPreview().BundleId);
        }
    }
}
