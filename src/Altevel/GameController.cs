/*
 * Tracks the player's place in the current recipe and raises events for the rest of the scene.
 * Each ingredient press goes to Check, which adds a pizza part. A wrong ingredient resets the
 * position and raises OnPizzaFailed. The last correct one completes the recipe, raises
 * OnPizzaCooked and clears the recipe after a short delay. Any other correct one advances
 * CurrentPosition and raises NextIngredient. A new recipe is generated when the tray animation
 * starts, and only after a success, so a failed recipe is tried again.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Altevel
{
    public class GameController : Singleton<GameController>
    {
        public event Action OnPizzaCooked;
        public event Action OnPizzaFailed;
        public event Action NextIngredient;

        LevelData levelData;
        /// <summary>
        /// Builds the level on first read, so other components can use it before this Start has
        /// run.
        /// </summary>
        public LevelData CurrentLevelData
        {
            get
            {
                if (levelData == null)
                {
                    levelData = Singleton<LevelGenerator>.Instance.GenerateLevel(Singleton<PlayerProgress>.Instance.SelectedLevel);
                }

                return levelData;
            }
        }

        private RecipeManager Recipe { get { return Singleton<RecipeManager>.Instance; } }

        public int CurrentPosition { get; private set; }

        public Animator ListAnimator;

        private bool previousSuccess = true;

        private void Start()
        {
            // Regenerates even if the getter already built a level, so reads before and after this
            // Start come from separate GenerateLevel calls.
            levelData = Singleton<LevelGenerator>.Instance.GenerateLevel(Singleton<PlayerProgress>.Instance.SelectedLevel);
            Singleton<PizzaTrayBehaviour>.Instance.OnAnimationStarted += SetRecipe;
        }

        public void Check(Ingredient type)
        {
            Singleton<PizzaManager>.Instance.CreatePart(type);
            if (!Recipe.CheckRecipe(type, CurrentPosition))
            {
                // A wrong ingredient restarts the same recipe from its first slot.
                CurrentPosition = 0;
                previousSuccess = false;
                Singleton<VibrationManager>.Instance.Vibro();

                if (OnPizzaFailed != null)
                {
                    OnPizzaFailed();
                }
            }
            else if (Recipe.CheckRecipe(type,CurrentPosition) && Recipe.Recipe.Count == CurrentPosition + 1)
            {
                // Last slot reached: in a recipe of 3 items, a correct ingredient at
                // CurrentPosition 2 gives 2 + 1 == 3 and completes the pizza.
                CurrentPosition = 0;
                ListAnimator.SetTrigger("Next");
                StartCoroutine(NewRecipeAnim(0.33f));
                previousSuccess = true;

                if (OnPizzaCooked != null)
                {
                    OnPizzaCooked();
                }
            }
            else
            {
                // Correct but not the last ingredient, so the next slot is expected.
                CurrentPosition += 1;
                OnNextIngredient();
            }
        }

        void SetRecipe()
        {
            // After a failure the shown recipe is kept, and Check has already reset the position
            // to 0.
            if (previousSuccess)
            {
                CurrentPosition = 0;
                Recipe.GenerateRecipe(levelData);
                Recipe.ShowRecipe();
            }
        }

        IEnumerator NewRecipeAnim(float delay)
        {
            // Caps the delay below half a second; the 0.33 passed in by Check is left unchanged.
            if (delay >= 0.5f)
                delay = 0.49f;
        
            // Uses real time so that the recipe is still cleared while the game is paused.
            float pauseEndTime = Time.realtimeSinceStartup + delay;
            while (Time.realtimeSinceStartup < pauseEndTime)
            {
                yield return null;
            }

            Recipe.ClearRecipe();
        }

        protected virtual void OnNextIngredient()
        {
            var handler = NextIngredient;
            if (handler != null) handler();
        }
    }
}
