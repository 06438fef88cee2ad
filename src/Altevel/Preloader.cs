/*
 * Starts loading the menu scene, build index 1, in the background as soon as this object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Altevel
{
    public class Preloader : MonoBehaviour
    {
        private void Start()
        {
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync( SceneManager.MENU_SCENE_ID );
        }
    }
}
