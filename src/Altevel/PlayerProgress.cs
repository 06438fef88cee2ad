/*
 * Stores player progress in PlayerPrefs. CurrentLevel is the furthest level reached, SelectedLevel
 * is the one being played, and each level's stars are a float under "Level" plus its number.
 * Setting SelectedLevel clamps it to 0–104. It moves CurrentLevel up when the selection is past
 * it, and otherwise raises LevelReplayed. Prefs are saved when the component is disabled.
 */
using UnityEngine;

namespace Altevel
{
    public class PlayerProgress : Singleton<PlayerProgress>
    {
        /// <summary>
        /// Static, so listeners subscribe without an instance and must unsubscribe themselves.
        /// </summary>
        public static System.Action<int> CurrentLevelChanged;
        public static System.Action<int> LevelReplayed;

        private const int levelsCount = 105;

        private const string levelKey = "Level";
        private const string selectedLevelKey = "SelectedLevel";
        private const string currentLevelKey = "CurrentLevel";
        private const string rateUsKey = "RateUs";

        [SerializeField]
        private int currentLevel;

        public int LevelsCount
        {
            get
            {
                return levelsCount;
            }
        }

        public int CurrentLevel
        {
            get
            {
                if( !PlayerPrefs.HasKey( currentLevelKey ) )
                {
                    return 0;
                }
                return PlayerPrefs.GetInt( currentLevelKey );
            }

            private set
            {
                value = Mathf.Clamp(value, 0, LevelsCount-1);
                // Compares with the stored value and raises the event before writing, so a handler
                // that reads CurrentLevel still sees the old level.
                if (CurrentLevel != value && CurrentLevelChanged != null)
                    CurrentLevelChanged(value);
                PlayerPrefs.SetInt(currentLevelKey, value);
            }
        }

        public int SelectedLevel
        {
            get
            {
                if( !PlayerPrefs.HasKey( selectedLevelKey ) )
                {
                    return 0;
                }
                return PlayerPrefs.GetInt( selectedLevelKey );
            }

            set
            {
                value = Mathf.Clamp(value, 0, LevelsCount-1);
                PlayerPrefs.SetInt( selectedLevelKey, value );
                // With the current level at 8, selecting 10 raises the current level to 10 and
                // fires CurrentLevelChanged; selecting 8 or lower fires LevelReplayed.
                if (CurrentLevel < value)
                {
                    CurrentLevel = value;
                }
                else
                {
                    if( LevelReplayed != null )
                        LevelReplayed( value );
                }
            }
        }
        public void SetSelectedLevelProgress( float value )
        {
            SetLevelProgress( SelectedLevel,  value );
        }

        public void SetLevelProgress( float levelNumber, float value )
        {
            // A whole-number float prints without a decimal part, so level 5 uses the key "Level5"
            // whether it is passed as an int or a float.
            PlayerPrefs.SetFloat( levelKey + levelNumber, value );
        }

        public float GetLevelProgress( float levelNumber )
        {
            return PlayerPrefs.GetFloat( levelKey + levelNumber, 0 );
        }

        protected virtual void OnDisable()
        {
            PlayerPrefs.Save();
        }

        [ContextMenu( "Clear Progress" )]
        void ClearProgress()
        {
            PlayerPrefs.DeleteAll();
            // After DeleteAll the current level is 0, so selecting 0 raises LevelReplayed rather
            // than CurrentLevelChanged.
            CurrentLevel = 0;
            SelectedLevel = 0;
        }

        [ContextMenu( "Open All" )]
        void FullProgress()
        {
            for( int i = 0; i < LevelsCount; i++ )
            {
                SetLevelProgress( i, 3 );
            }
            CurrentLevel = 89;
            SelectedLevel = 89;
        }

        [ContextMenu( "Set Current Level" )]
        void SetCurrentLevel()
        {
            SelectedLevel = currentLevel;
        }
    }
}
