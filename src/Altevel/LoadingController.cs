/*
 * Loads the play scene in the background while spinning an icon and showing percent progress. The
 * new scene is allowed to activate once progress passes 0.75.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Altevel
{
    public class LoadingController : MonoBehaviour
    {
        public Text LoadingText;
        AsyncOperation async;

        public GameObject RotateMe;
        public int RotationSpeed = 16;

        /// <summary>
        /// The play scene is loaded in the background but held back until Update releases it.
        /// </summary>
        IEnumerator Start()
        {
            async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(SceneManager.PLAY_SCENE_ID);
            async.allowSceneActivation = false;

            yield return async;
        }

        public void Update()
        {
            // Scaled by frame time, so RotationSpeed is in degrees per second.
            RotateMe.transform.Rotate(Vector3.forward, RotationSpeed*Time.deltaTime);
            LoadingText.text = (Mathf.RoundToInt(async.progress*100)).ToString() + "%";
            // While activation is held, Unity stops progress at 0.9, so this threshold is reached
            // before the load waits.
            if (async.progress > 0.75f)
            {
                async.allowSceneActivation = true;
            }
        }
    }
}
