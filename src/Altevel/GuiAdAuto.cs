/*
 * Shows an ad automatically when the component is enabled, either at once or after Delay seconds.
 * It can also show one again when the component is disabled.
 */
using System.Collections;
using UnityEngine;

namespace Altevel
{
    public class GuiAdAuto : GuiAdBase
    {
        public bool ShowOnEnable = true;
        public bool ShowOnDisable;
        public float Delay;

        private void OnEnable()
        {
            if (!ShowOnEnable) return;

            // A zero or negative Delay shows the ad immediately, without starting a coroutine.
            if (Delay <= 0)
                Show();
            else
                StartCoroutine(ShowCoroutine(Delay));
        }

        private void OnDisable()
        {
            if (!ShowOnDisable) return;

            Show();
        }

        private IEnumerator ShowCoroutine(float delay)
        {
            // Unscaled time is used, so the delay still counts down while Time.timeScale is 0.
            // Showing happens on the first frame after the deadline.
            var showTime = Time.unscaledTime + delay;

            while (true)
            {
                if (Time.unscaledTime > showTime)
                {
                    Show();
                    yield break;
                }

                yield return null;
            }
        }
    }
}
