/*
 * Counts down the recipes left in the current level and updates a text counter each time the
 * GameController reports a cooked pizza. At zero it pauses the timer, shows the completion popup
 * with stars derived from the time remaining, saves better progress and advances the selected
 * level. When the timer runs out, it shows the lost popup; a completed rewarded ad hides it and
 * adds time. Start subscribes to the singletons' events and OnDestroy removes those subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Altevel
{
    public class ScoreManager : Singleton<ScoreManager>
    {
        [Header("Number of pizzas left")]
        public Text scoreText;
        /// <summary>
        /// Starts at CurrentLevelData.RecipesCount and goes down by one per cooked pizza.
        /// </summary>
        private int pizzaLeft;

        [Header("References to popUps")]
        public GameObject levelLostPopUp;
        public GameObject levelCompletePopUp;
        public GameObject NewIngredientPopup;

        [Header("References to succes results")]
        public StarsActivation starsActivator;
        public Text pizzaCountCompl;
        public Text cookingTime;

        [Header("Reference to fail results")]
        public Text pizzaCountFail;

        [Header("Stars reward condition")]
        public float threeStarsPercent = 0.55f;
        public float twoStarsPercent = 0.275f;

        private GameTimer timer
        {
            get { return GameTimer.Instance; }
        }

        private GameController gController
        {
            get { return GameController.Instance; }
        }

        private void Start()
        {
            GameController.Instance.OnPizzaCooked += UpdateScore;
            GameTimer.Instance.OnTimeElapsed += ShowLostPopUp;
            // Read once in Start, so the level data must already be set when this component
            // starts.
            pizzaLeft = gController.CurrentLevelData.RecipesCount;
            scoreText.text = pizzaLeft.ToString();

            AdManager.Instance.RewardedCompleted += AdManager_RewardedCompleted;
        }

        /// <summary>
        /// Responds to every rewarded completion and ignores the amount and reward name. It hides
        /// the lost popup and passes 10 to GameTimer.AddTime.
        /// </summary>
        private void AdManager_RewardedCompleted(IAdProvider provider, int amount, string rewardName)
        {
            print("Score Manager:  rewarded completed");
            levelLostPopUp.SetActive(false);
            print("Score Manager:  levelLostPopUp disable");
            GameTimer.Instance.AddTime(10);
            print("Score Manager:  continue");
        }

        public void SetScoreText(int count)
        {
            scoreText.text = count.ToString();
        }

        private void ShowLostPopUp()
        {
            // The timer is paused even when the popup is missing or already showing.
            GameTimer.IsPaused = true;
            if ((levelLostPopUp != null) && (!levelLostPopUp.activeSelf))
            {
                GamePlaySounds.Instance.PlayTimerRing();
                GamePlaySounds.Instance.StopBgSounds();
                levelLostPopUp.SetActive(true);
                // Shows the recipes finished before time ran out: with RecipesCount 5 and 2 left,
                // it shows 3.
                pizzaCountFail.text = (gController.CurrentLevelData.RecipesCount - pizzaLeft).ToString();
            }
        }

        private void UpdateScore()
        {
            pizzaLeft--;
            scoreText.text = pizzaLeft.ToString();
            if (pizzaLeft == 0)
            {
                GameTimer.IsPaused = true;
                // Restores the full count, so a further countdown on this component starts over.
                pizzaLeft = gController.CurrentLevelData.RecipesCount;

                GamePlaySounds.Instance.StopBgSounds();
                GamePlaySounds.Instance.PlayLvlComplete();

                levelCompletePopUp.SetActive(true);
                int starsCount = StarsCount();
                starsActivator.SetActiveStars(starsCount);
                pizzaCountCompl.text = gController.CurrentLevelData.RecipesCount.ToString();
                cookingTime.text = GameTimer.TimeToString(timer.timeRemained);

                // Maps 1–3 stars to one third, two thirds or 1. The value is saved only when it
                // beats the stored progress, and this happens before SelectedLevel is incremented,
                // so it belongs to the level just finished.
                float levelProgress = starsCount / 3f;
                if (PlayerProgress.Instance.GetLevelProgress(PlayerProgress.Instance.SelectedLevel) < levelProgress)
                {
                    PlayerProgress.Instance.SetSelectedLevelProgress(levelProgress);
                }

                // After this, SelectedLevel points to the next level; LevelRestart steps it back.
                PlayerProgress.Instance.SelectedLevel++;
            }
        }

        public void LevelRestart()
        {
            // Undoes the increment made on completion; if it is called without that increment, it
            // moves one level further back.
            PlayerProgress.Instance.SelectedLevel--;
        }

        public void CheckNewIngredient()
        {
            var currentLvl = PlayerProgress.Instance.SelectedLevel;
            var maxLvl = PlayerProgress.Instance.CurrentLevel;
            // The pop-up shows only on every tenth level above zero, when it is the furthest level
            // reached and the level adds an ingredient (the pop-up's index below the enum's count);
            // otherwise the play scene loads at once.
            if ((currentLvl % 10 == 0) && (currentLvl != 0) && ((currentLvl == maxLvl)) && (currentLvl / 10 + 3 < System.Enum.GetValues(typeof(Ingredient)).Length))
            {
                // At level 20 the check gives 20/10+3 = 5, which is below the 12 Ingredient
                // values, so the popup shows; UINewIngredientPopup uses the same index.
                NewIngredientPopup.gameObject.SetActive(true);
                GamePlaySounds.Instance.PlayNewIngredient();
            }
            else
            {
                SceneManager.Instance.LoadPlayScene(0f);
            }
        }

        private int StarsCount()
        {
            // The float cast keeps the division fractional: with 30 left of a 60 limit, the result
            // is 0.5, which gives two stars with the default thresholds.
            var percentRemained = (float)timer.timeRemained / timer.timeLimit;
            if (percentRemained > threeStarsPercent)
                return 3;

            if (percentRemained > twoStarsPercent)
                return 2;

            return 1;
        }

        protected void OnDestroy()
        {
            // Detaches from the singletons so their events stop calling into this destroyed
            // component.
            GameController.Instance.OnPizzaCooked -= UpdateScore;
            GameTimer.Instance.OnTimeElapsed -= ShowLostPopUp;
            AdManager.Instance.RewardedCompleted -= AdManager_RewardedCompleted;
        }
    }
}
