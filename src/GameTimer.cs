/*
 * Counts the level time down once a second and shows it as mm:ss, starting when the pizza tray
 * animation finishes. IsPaused is a static view of Time.timeScale, so pausing also stalls the
 * scaled WaitForSeconds in the loop. On reaching zero, OnTimeElapsed fires once, and AddTime
 * re-arms it with a new limit and unpauses. While six seconds or fewer remain, the alert animator
 * flags the text.
 */
using Altevel;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameTimer : Singleton<GameTimer>
{
    public Text TimerText;
    private bool timerSet;
    /// <summary>
    /// Setting IsPaused to false forces timeScale to 1, whatever scale was set before.
    /// </summary>
    public static bool IsPaused { get { return Time.timeScale == 0; } set { Time.timeScale = value ? 0 : 1; } }

    private Animator alertAnimator;
    private bool isAlertSet;

    /// <summary>
    /// Threshold in seconds at or below which the alert animation is switched on.
    /// </summary>
    private int TimeToAlert = 6;

    public event Action OnTimeElapsed;
    public int timeLimit { get; private set; }
    public int timeRemained { get; private set; }
    public event Action OnTimerStarted;

    public void SetTimer()
    {
        if (!timerSet)
        {
            // One extra second, as in AddTime, because the loop decrements before displaying.
            timeLimit = Singleton<GameController>.Instance.CurrentLevelData.TimeForLevel + 1;

            // timeLimit is set before activation because OnEnable copies it into timeRemained; if
            // the object is already active, timeRemained is not reset here.
            if (!isActiveAndEnabled)
            {
                gameObject.SetActive(true);
            }

            Singleton<GamePlaySounds>.Instance.PlayBgSound();

            StartCoroutine(UpdateTimerCoroutine());
            // Set after the coroutine starts, so later tray animations do not start a second
            // countdown.
            timerSet = true;
        }
    }

    public void AddTime(int time)
    {
        // One extra second because the loop decrements before showing: AddTime(10) stores 11, and
        // the first tick shows 00:10.
        time++;
        timeLimit = time;
        timeRemained = time;

        alertAnimator.SetBool("Alert", false);
        isAlertSet = false;

        Singleton<GamePlaySounds>.Instance.PlayBgSound();

        timerSet = true;
        IsPaused = false;
    }

    void Start()
    {
        alertAnimator = TimerText.gameObject.GetComponent<Animator>();
        LevelData levelData = Singleton<GameController>.Instance.CurrentLevelData;
        TimerText.text = TimeToString(levelData.TimeForLevel);
        Singleton<ScoreManager>.Instance.SetScoreText(levelData.RecipesCount);
        Singleton<PizzaTrayBehaviour>.Instance.OnAnimationFinished += SetTimer;
        // Stays hidden until SetTimer, after the full level time has been shown.
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        timeRemained = timeLimit;

        if (OnTimerStarted != null)
        {
            OnTimerStarted();
        }
    }

    IEnumerator UpdateTimerCoroutine()
    {
        var wait = new WaitForSeconds(1);

        while (Application.isPlaying)
        {
            // A scaled WaitForSeconds cannot finish while timeScale is 0, so the coroutine waits
            // here until it is unpaused.
            while (IsPaused)
            {
                yield return wait;
            }

            timeRemained--;

            // With TimeForLevel 30 the limit is 31: the first tick shows 00:30 and the 31st
            // reaches 0 and fires, while the timerSet flag keeps it from firing twice.
            if (timeRemained == 0 && timerSet)
            {
                timerSet = false;
                if (OnTimeElapsed != null)
                    OnTimeElapsed();
            }

            TimerText.text = TimeToString(timeRemained);

            // The alert turns on at 6 or below and turns off if AddTime brings the count back
            // above 6.
            if (timeRemained <= TimeToAlert && !isAlertSet)
            {
                alertAnimator.SetBool("Alert", true);
                isAlertSet = true;
            }
            else if (isAlertSet && timeRemained > TimeToAlert)
            {
                alertAnimator.SetBool("Alert", false);
                isAlertSet = false;
            }

            yield return wait;
        }
    }

    /// <summary>
    /// Uses only the minute and second parts: 75 gives 01:15, 3600 wraps to 00:00, and negative
    /// values show minus signs.
    /// </summary>
    public static string TimeToString(int seconds)
    {
        TimeSpan t = TimeSpan.FromSeconds(seconds);
        return string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds);
    }

    protected void OnDestroy()
    {
        // Removes the handler so that the tray no longer calls into a destroyed timer.
        Singleton<PizzaTrayBehaviour>.Instance.OnAnimationFinished -= SetTimer;
    }
}
