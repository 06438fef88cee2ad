using System.Collections;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The tray's animation, which in Unity is an animator controller with clip events: once the
    /// Animator's IsReady is set it plays the build clip (AnimationStarted at its start,
    /// AnimationFinished at its end); on IsCooked or IsFailed it clears the tray, then builds again.
    /// </summary>
    public class TrayAnimation : MonoBehaviour
    {
        public float BuildTime = 1f;
        public float ClearTime = 0.5f;

        private IEnumerator Start()
        {
            var animator = GetComponent<Animator>();
            while (!animator.GetBool("IsReady"))
                yield return null;
            while (true)
            {
                gameObject.SendMessage("AnimationStarted");
                yield return new WaitForSeconds(BuildTime);
                gameObject.SendMessage("AnimationFinished");
                while (!animator.GetBool("IsCooked") && !animator.GetBool("IsFailed"))
                    yield return null;
                yield return new WaitForSeconds(ClearTime);
                gameObject.SendMessage("ClearTray");
            }
        }
    }
}
