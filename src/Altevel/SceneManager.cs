/*
 * Names the three game scenes by build index and loads them after a delay counted in real time, so
 * a paused game with timeScale 0 can still change scene. Before each load it records the active
 * scene in PreviousSceneId, which stays −1 until the first load through this class, and resets
 * timeScale to 1. The static Is…Scene properties compare the active scene's build index with these
 * constants.
 */
using System.Collections;
using UnityEngine;
using SSM = UnityEngine.SceneManagement.SceneManager;

namespace Altevel
{
    public class SceneManager : Singleton<SceneManager>
    {
        public const int MENU_SCENE_ID = 1;
        public const int LOAD_SCENE_ID = 2;
        public const int PLAY_SCENE_ID = 3;

        /// <summary>
        /// Combines index and label, as in "3_PlayScene".
        /// </summary>
        public static string MenuScene = MENU_SCENE_ID + "_MainScene";
        public static string LoadScene = LOAD_SCENE_ID + "_LoadingScene";
        public static string PlayScene = PLAY_SCENE_ID + "_PlayScene";

        public static bool IsMenuScene
        {
            get
			{
				return SSM.GetActiveScene().buildIndex == MENU_SCENE_ID;
            }
        }

        public static bool IsLoadScene
        {
            get
			{
				return SSM.GetActiveScene().buildIndex == LOAD_SCENE_ID;
            }
        }

        public static bool IsPlayScene
        {
            get
			{
				return SSM.GetActiveScene().buildIndex == PLAY_SCENE_ID;
            }
        }

        private static int previousSceneId = -1;

        public static int PreviousSceneId
        {
            get { return previousSceneId; }
        }

        public void LoadSceneById( int id, float delay )
        {
            StartCoroutine( LoadSceneDelayed( id, delay ) );
        }

        IEnumerator LoadSceneDelayed( int id, float delay )
        {
            yield return StartCoroutine( WaitForRealSeconds( delay ) );
			// Read after the wait, so it records whichever scene is active when the load starts.
			previousSceneId = SSM.GetActiveScene().buildIndex;
            Time.timeScale = 1;

            SSM.LoadScene( id );
        }

        private IEnumerator WaitForRealSeconds( float time )
        {
            float start = Time.realtimeSinceStartup;
            while( Time.realtimeSinceStartup < start + time )
            {
                yield return null;
            }
        }

        public void LoadMenuScene( float delay = 0 )
        {
            LoadSceneById( MENU_SCENE_ID, delay );
        }

        public void LoadLoadScene( float delay = 0 )
        {
            LoadSceneById( LOAD_SCENE_ID, delay );
        }

        public void LoadPlayScene( float delay = 0 )
        {
            LoadSceneById( PLAY_SCENE_ID, delay );
        }

        public void ReloadScene( float delay = 0 )
        {
			// The index is read when this is called, not after the delay.
			LoadSceneById(SSM.GetActiveScene().buildIndex, delay);
        }
    }
}
