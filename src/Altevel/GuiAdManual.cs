/*
 * Ad button that keeps its interactable state and a list of linked objects in step with ad
 * availability. A coroutine polls AdManager every two unscaled seconds while enabled, and each
 * click runs Show and then rechecks at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Altevel
{
    [RequireComponent(typeof(Button))]
    public class GuiAdManual : GuiAdBase
    {
        private Button button;
        /// <summary>
        /// Objects activated or deactivated together with the button's availability. A null entry
        /// would throw inside UpdateButtonState.
        /// </summary>
        [SerializeField] private List<GameObject> affectedObjects = new List<GameObject>();
        public bool IsInteractionManaged = true;
        private Coroutine adCheckCoroutine;

        private void Awake()
        {
            button = GetComponent<Button>();
            button.onClick.AddListener(OnButtonClick);
        }

        private void OnEnable()
        {
            // The handle is kept so OnDisable can stop this exact coroutine and a later enable
            // starts a fresh one.
            adCheckCoroutine = StartCoroutine(AdCheckCoroutine());
        }

        private void OnDisable()
        {
            if (adCheckCoroutine != null)
                StopCoroutine(adCheckCoroutine);
            adCheckCoroutine = null;
        }

        public override void Show()
        {
            base.Show();

            // Rechecks right after the request so the button updates without waiting for the next
            // poll.
            UpdateButtonState();
        }

        void OnButtonClick()
        {
            Show();
        }

        IEnumerator AdCheckCoroutine()
        {
            const float nextCheckDelay = 2f;
            // Starting at -1 makes the first check run on the first frame after enabling.
            float nextCheckTime = -1;

            while (true)
            {
                if (Time.unscaledTime > nextCheckTime)
                {
                    UpdateButtonState();
                    nextCheckTime = Time.unscaledTime + nextCheckDelay;
                }

                yield return null;
            }
        }

        private void UpdateButtonState()
        {
            var isAvailable = AdManager.Instance.HasAd(AdType);

            // When CheckAdShowPeriod is set, the ad must be loaded and its relax time must also
            // have passed.
            if (CheckAdShowPeriod)
                isAvailable &= AdManager.Instance.IsRelaxTimeElapsed(AdType);

            // Availability is still computed, but the button and objects are left untouched when
            // interaction is not managed.
            if (!IsInteractionManaged) return;

            button.interactable = isAvailable;

            for (var i = 0; i < affectedObjects.Count; i++)
                affectedObjects[i].SetActive(isAvailable);
        }
    }
}
