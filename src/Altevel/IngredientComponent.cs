using System;
using UnityEngine;

namespace Altevel
{
    /// <summary>
    /// An ingredient button; taps are ignored while the shared static flag is off.
    /// </summary>
    [Serializable]
    public class IngredientComponent : MonoBehaviour 
    {
        public Ingredient type;
        /// <summary>
        /// Static, so one flag locks or unlocks every ingredient button together.
        /// </summary>
        public static bool IsButtonsInteractable;
        public KeyCode key;

        [SerializeField]
        AudioClip clickSound;

        public void Click()
        {
            if (IsButtonsInteractable)
            {
                Singleton<GamePlaySounds>.Instance.PlaySound(clickSound);
                Singleton<GameController>.Instance.Check(type);
            }
        }

        /// <summary>
        /// The key clicks the button as a tap does, under the same lock.
        /// </summary>
        private void Update()
        {
            if (Input.GetKeyDown(key))
            {
                Click();
            }
        }
    }
}
