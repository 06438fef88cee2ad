/*
 * Fills a star image one third at a time, firing an animator trigger and a sound for each star.
 * Start clears the fill, and SetActiveStars runs a coroutine that waits an initial delay and then
 * a step between stars.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class StarsActivation : MonoBehaviour
{

    private Image stars;

    [SerializeField]
    private Animator starsAnimator;

    public float beforeActiveTime;

    public float timeStep;

    // Use this for initialization
    void Start()
    {
        stars = GetComponent<Image>();
        stars.fillAmount = 0;
    }

    public void SetActiveStars(int count)
    {
        StartCoroutine(Activate(count));
    }

    IEnumerator Activate(int count)
    {
        yield return StartCoroutine(WaitForRealSeconds(beforeActiveTime));
        for (int i = 1; i <= count; i++)
        {
            // Three steps reach 0.99 of the fill.
            stars.fillAmount += 0.33f;
            starsAnimator.SetTrigger("Bloat");
            // Only the third star plays the all-collected sound; every other star plays a tick.
            if (i != 3)
                GamePlaySounds.Instance.PlayStarTick();
            else
                GamePlaySounds.Instance.PlayAllStarsCollected();
            yield return StartCoroutine(WaitForRealSeconds(timeStep));
        }
        yield return null;
    }

    IEnumerator WaitForRealSeconds(float time)
    {
        // Measures real time rather than scaled time, so the waits still end while Time.timeScale
        // is zero.
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }
    }
}
