/*
 * Shows levels one page at a time in a grid of LevelsPerPage buttons, which Awake creates once and
 * then reuses. Each enable opens the page that holds the current level. The previous and next
 * buttons shift pageFirstLevel by one page and rewrite every button's number, lock state and
 * stars. Levels past the current one show as locked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Altevel
{
    public class LevelSelect : MonoBehaviour
    {
        [SerializeField]
        private GridLayoutGroup grid;
        public UIGameLevelButton levelSelectButton;

        public int LevelsPerPage = 15;

        public Button buttonNext;
        public Button buttonPrev;

        private int pageFirstLevel;
        private int currentLevel;

        private readonly List<UIGameLevelButton> buttons = new List<UIGameLevelButton>();

        private PlayerProgress progress
        {
            get
            {
                return Singleton<PlayerProgress>.Instance;
            }
        }

        private bool IsFirstPage
        {
            get { return pageFirstLevel < LevelsPerPage; }
        }

        private bool IsLastPage
        {
            // With 105 levels and 15 per page, a page starting at 90 gives 105 − 91 = 14 < 15, so
            // it is the last page. A page starting at 75 gives 29, so it is not.
            get { return Singleton<PlayerProgress>.Instance.LevelsCount - (pageFirstLevel + 1) < LevelsPerPage; }
        }

        private void OnEnable()
        {
            currentLevel = progress.CurrentLevel;
            // Integer division picks the page; level 37 with 15 per page gives page 2, starting at
            // level 30.
            int page = currentLevel / LevelsPerPage;
            pageFirstLevel = page * LevelsPerPage;

            CheckControlButtons();

            SetLevelButtonsData();
        }

        private void SetLevelButtonsData()
        {
            for (int i = 0; i < buttons.Count; i++)
            {
                int lvlNumber = pageFirstLevel + i;
                buttons[i].Number = lvlNumber;
                buttons[i].IsLocked = (currentLevel < lvlNumber);

                float stars = progress.GetLevelProgress(lvlNumber);
                // A level below the current one with no stored stars still shows one star of
                // three; the current level shows its real value.
                if (stars < 0.1f && !buttons[i].IsLocked && buttons[i].Number != currentLevel)
                    stars = 1f / 3;
                buttons[i].Stars = stars;
            }
        }

        /// <summary>
        /// Awake runs before OnEnable, so the buttons exist by the time OnEnable fills them in.
        /// </summary>
        private void Awake()
        {
            if (grid == null)
            {
                grid = GetComponentInChildren<GridLayoutGroup>();
            }

            InitGrid();
        }

        private void CheckControlButtons()
        {
            buttonPrev.gameObject.SetActive(!IsFirstPage);
            buttonNext.gameObject.SetActive(!IsLastPage);
        }

        public void OnButtonPreviousClick()
        {
            pageFirstLevel -= LevelsPerPage;
            SetLevelButtonsData();
            CheckControlButtons();
        }

        public void OnButtonNextClick()
        {
            pageFirstLevel += LevelsPerPage;
            SetLevelButtonsData();
            CheckControlButtons();
        }

        private void InitGrid()
        {
            for (int i = 0; i < LevelsPerPage; i++)
            {
                UIGameLevelButton button = Instantiate(levelSelectButton);
                buttons.Add(button);
                button.transform.SetParent(grid.transform, false);
            }
        }
    }
}
