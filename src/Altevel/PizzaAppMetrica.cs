/*
 * Sends game events to AppMetrica. The singleton turns PlayerProgress level changes and replays
 * into named events. The two reporter classes send the selected level on a button click, or when
 * an object is enabled or disabled. Each event carries one value, stored under the key VALUE.
 */
using UnityEngine;
using System.Collections;

namespace Altevel
{
    public class PizzaAppMetrica : Singleton<PizzaAppMetrica>
    {
        /// <summary>
        /// Subscribes to static events, and unsubscribes when destroyed.
        /// </summary>
        protected void Awake()
        {
            PlayerProgress.CurrentLevelChanged += OnLevelChanged;
            PlayerProgress.LevelReplayed += OnLevelReplayed;
        }

        /// <summary>
        /// The events are static and outlive this object, so the handlers must be removed here.
        /// </summary>
        protected void OnDestroy()
        {
            PlayerProgress.CurrentLevelChanged -= OnLevelChanged;
            PlayerProgress.LevelReplayed -= OnLevelReplayed;
        }

        void OnGameClicked( string bundleId )
        {
            ReportEvent( "ON_GAME_CLICK", bundleId );
        }

        public void ReportEvent( string message, object value )
        {
            // A new table per event; level 12, for example, is sent as "level12".
            Hashtable table = new Hashtable();
            table.Add( "VALUE", value );
            AppMetrica.Instance.ReportEvent( message, table );
        }

        void OnLevelChanged( int level )
        {
            ReportEvent( "LEVEL_NEW", "level" + level );
        }

        void OnLevelReplayed( int level )
        {
            ReportEvent( "LEVEL_REPLAYED", "level" + level );
        }
    }

    public class PizzaLevelButtonReporter : AppMetricaButtonReporter
    {
        protected override void ButtonClick()
        {
            ReportEvent( Singleton<PlayerProgress>.Instance.SelectedLevel );
        }
    }

    public class PizzaLevelGOReporter : AppMetricaGOReporter
    {
        protected override void EnableReport()
        {
            ReportEvent( Singleton<PlayerProgress>.Instance.SelectedLevel );
        }

        /// <summary>
        /// Sends the same selected level on disable as on enable.
        /// </summary>
        protected override void DisableReport()
        {
            ReportEvent( Singleton<PlayerProgress>.Instance.SelectedLevel );
        }
    }
}
