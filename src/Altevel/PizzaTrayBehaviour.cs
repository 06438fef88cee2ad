/*
 * Plays the tray's cooked or failed animation when GameController reports the pizza result, and
 * relays the animation's start and end as events. AnimationStarted sets IsTrayBuilded so that
 * Update activates the arrow. AnimationFinished resets both animator flags, raises
 * OnAnimationFinished and turns the interactive help back on.
 */
using System;
using UnityEngine;

namespace Altevel
{
    public class PizzaTrayBehaviour : Singleton<PizzaTrayBehaviour>
    {
        private Animator anim;

        public ArrowBehaviour arrow;
        private ArrowBehaviour activeArrow;

        /// <summary>
        /// Set when an animation starts and cleared once the arrow is activated, so the arrow is
        /// activated at most once per animation.
        /// </summary>
        bool IsTrayBuilded;

        public event Action OnAnimationFinished;
        public event Action OnAnimationStarted;

        private void Start()
        {
            Singleton<GameController>.Instance.OnPizzaCooked += StartSuccessAnimation;
            Singleton<GameController>.Instance.OnPizzaFailed += StartFailedAnimation;
            anim = GetComponent<Animator>();
        }

        private void GetArrow()
        {
            activeArrow = arrow;
        }

        private void Update()
        {
            if( activeArrow == null )
            {
                GetArrow();
            }
            else if(IsTrayBuilded && !activeArrow.isActiveAndEnabled )
            {
                // Runs only when the arrow is not already active and enabled.
                activeArrow.ActivateArrow();
                IsTrayBuilded = false;
            }
        }

        private void ClearTray()
        {
            Singleton<PizzaManager>.Instance.DestroyParts();
        }

        private void StartSuccessAnimation()
        {
            anim.SetBool("IsCooked", true);
        }

        private void StartFailedAnimation()
        {
            anim.SetBool("IsFailed", true);
        }

        private void AnimationFinished()
        {
            // Clears both flags, so the next pizza result starts with neither one set.
            anim.SetBool("IsCooked", false);
            anim.SetBool("IsFailed", false);
            if (OnAnimationFinished != null)
                OnAnimationFinished();

            Singleton<GUI_InteractiveHelpController>.Instance.ActivateHelp();
        }

        private void AnimationStarted()
        {
            if (OnAnimationStarted != null)
                OnAnimationStarted();

            IsTrayBuilded = true;
        }
    }
}
