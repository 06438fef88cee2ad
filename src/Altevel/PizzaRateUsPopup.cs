/*
 * Shows a rate-us popup at most once every five levels until the player rates. The rated flag and
 * the level of the last showing are kept in PlayerPrefs. Start decides whether to show the popup
 * through ExitKeyManager. RateUs marks the game rated, closes the popup if it is open, opens the
 * rating through AboutUs and reports the level.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Altevel
{
    public class PizzaRateUsPopup : MonoBehaviour
    {
        private const string rateUsKey = "RateUSKey";
        private const string lastRateShowLevel = "LastRateShowLevel";

        public GameObject RateUsPopup;
        private ExitKeyManager exitKey;

        public bool IsRated
        {
            get
            {
                return PlayerPrefs.GetInt( rateUsKey, 0 ) == 1;
            }
            set
            {
                PlayerPrefs.SetInt( rateUsKey, value ? 1 : 0 );
            }
        }

        protected int LastLevelShow
        {
            get
            {
                // Defaults to 1, so a fresh install first sees the popup at level 6.
                return PlayerPrefs.GetInt( lastRateShowLevel, 1 );
            }
            set
            {
                PlayerPrefs.SetInt( lastRateShowLevel, value );
            }
        }

        void Start()
        {
            // Found before the rated check, so RateUs can use it even when the popup was not
            // shown.
            exitKey = FindObjectOfType<ExitKeyManager>();
            if( IsRated )
            {
                return;
            }

            int currentLevel = Singleton<PlayerProgress>.Instance.CurrentLevel;
            // If last shown at level 6, levels 7 to 10 skip the popup; level 11 shows it and
            // becomes the new last level.
            if( currentLevel < LastLevelShow + 5 )
            {
                return;
            }

            LastLevelShow = currentLevel;
            exitKey.WindowShow( RateUsPopup );
        }

        public void RateUs()
        {
            IsRated = true;
            if (exitKey.ShowedPopups.Contains(RateUsPopup))
            {
                exitKey.WindowHide();
            }
            Singleton<AboutUs>.Instance.RateUs();

            Singleton<PizzaAppMetrica>.Instance.ReportEvent( "RATE_US", "level" + Singleton<PlayerProgress>.Instance.CurrentLevel );
        }

        [ContextMenu("ResetRateUs")]
        void Clear()
        {
            IsRated = false;
            LastLevelShow = 1;
        }
    }
}
