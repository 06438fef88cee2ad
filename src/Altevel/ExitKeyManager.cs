using System.Collections.Generic;
using UnityEngine;

namespace Altevel
{
    /// <summary>
    /// Keeps the shown pop-ups in order; the back key hides the top one, or quits when none is
    /// shown.
    /// </summary>
    public class ExitKeyManager : MonoBehaviour
    {
        public readonly Stack<GameObject> ShowedPopups = new Stack<GameObject>();

        public void WindowShow(GameObject popup)
        {
            popup.SetActive(true);
            ShowedPopups.Push(popup);
        }

        public void WindowHide()
        {
            if (ShowedPopups.Count > 0)
            {
                ShowedPopups.Pop().SetActive(false);
            }
        }

        private void Update()
        {
            if (!Input.GetKeyDown(KeyCode.Escape))
                return;

            if (ShowedPopups.Count > 0)
                WindowHide();
            else
                Application.Quit();
        }
    }
}
