using UnityEngine;
using UnityEngine.SceneManagement;

namespace Altevel
{
    public class Preloader : MonoBehaviour
    {
        private void Start()
        {
            // The scene at build index 1 is the menu.
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync( 1 );
        }
    }
}
