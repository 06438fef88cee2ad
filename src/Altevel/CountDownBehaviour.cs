/*
 * Runs a Ready, Steady, Go countdown on a Text when the scene starts. It freezes game time through
 * GameTimer.IsPaused (timeScale 0) and measures its waits in real time, so they still run. On Go
 * it plays the start sound, sets the tray animator's IsReady flag and unpauses, then hides the
 * parent object half a second later.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

namespace Altevel
{
    public class CountDownBehaviour : MonoBehaviour
    {
        Animator PizzaTrayAnim;
        Text countdownText;

        void Start()
        {
            countdownText = GetComponent<Text>();
            PizzaTrayAnim = Singleton<PizzaTrayBehaviour>.Instance.GetComponent<Animator>();
            StartCountDown();
        }

        void StartCountDown()
        {
            GameTimer.IsPaused = true;
            StartCoroutine(Count());
        }

        IEnumerator Count()
        {
            gameObject.SetActive(true);
            countdownText.text = "Ready?";
            Singleton<GamePlaySounds>.Instance.PlayReady();
            yield return StartCoroutine(WaitForRealSeconds(1f));
            countdownText.text = "Steady!";
            Singleton<GamePlaySounds>.Instance.PlayReady();
            yield return StartCoroutine(WaitForRealSeconds(1f));

            // Unpausing happens only here, after both one-second steps, so the level timer cannot
            // start counting during the countdown.
            countdownText.text = "Go!";

            Singleton<GamePlaySounds>.Instance.PlayGo();
            PizzaTrayAnim.SetBool("IsReady", true);

            GameTimer.IsPaused = false;

            yield return StartCoroutine(WaitForRealSeconds(0.5f));
            transform.parent.gameObject.SetActive(false);
        }

        /// <summary>
        /// A scaled WaitForSeconds would never finish while timeScale is 0, so this waits by
        /// polling realtimeSinceStartup every frame.
        /// </summary>
        IEnumerator WaitForRealSeconds(float time)
        {
            float start = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup < start + time)
            {
                yield return null;
            }
        }
    }
}
