using UnityEngine;

namespace Altevel
{
    /// <summary>
    /// Shows the help on the first level once the tray is built, and hides it when that pizza is
    /// cooked or failed.
    /// </summary>
    public class GUI_InteractiveHelpController : Singleton<GUI_InteractiveHelpController>
    {
        public GameObject help;

        private void Start()
        {
            Singleton<GameController>.Instance.OnPizzaCooked += HideHelp;
            Singleton<GameController>.Instance.OnPizzaFailed += HideHelp;
        }

        public void ActivateHelp()
        {
            if (Singleton<PlayerProgress>.Instance.SelectedLevel == 0)
            {
                help.SetActive(true);
            }
        }

        private void HideHelp()
        {
            help.SetActive(false);
        }
    }
}
