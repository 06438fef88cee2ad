/*
 * Sets up the ingredient buttons for a level and gates their input through the static
 * IngredientComponent.IsButtonsInteractable flag. On the tray's first animation start it shows
 * only the buttons whose ingredient the level uses, and it shuffles their positions on hard
 * levels. Input is closed at start, after setup and after each cooked or failed pizza, and opened
 * again whenever the tray animation finishes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Altevel {
	public class ComponentsBehaviour : MonoBehaviour {
		public IngredientComponent[] buttons;
		/// <summary>
		/// Set after the first layout so later tray animations leave the buttons where they are.
		/// </summary>
		bool IsButtonsSet;

        void Start()
        {
            DeactivateButtons();
            Singleton<GameController>.Instance.OnPizzaCooked += DeactivateButtons;
            Singleton<GameController>.Instance.OnPizzaFailed += DeactivateButtons;
            Singleton<PizzaTrayBehaviour>.Instance.OnAnimationStarted += SetButtons;
            Singleton<PizzaTrayBehaviour>.Instance.OnAnimationFinished += ActivateButtons;
        }
		void SetButtons()
		{
			if (IsButtonsSet)
				return;

            CheckHardLevel();

		    for (int i = 0; i < buttons.Length; i++)
		    {
		        bool isButtonActive = Singleton<GameController>.Instance.CurrentLevelData.Ingredients.Contains(buttons[i].type);
		        buttons[i].gameObject.SetActive(isButtonActive);
		    }

		    IsButtonsSet = true;
			DeactivateButtons ();
			// Unsubscribes so that the layout and the shuffle run only once per scene; the
			// IsButtonsSet flag also stops any repeat call.
			Singleton<PizzaTrayBehaviour>.Instance.OnAnimationStarted -= SetButtons;
		}

		private void CheckHardLevel()
		{
			bool isHard = Singleton<GameController>.Instance.CurrentLevelData.IsHardLevel;

            if (!isHard)
				return;
			
            // Collects the current slots first so that the shuffle reuses exactly the same set of
            // positions.
            List<Vector3> buttonPositions = new List<Vector3>();

			for (int i = 0; i < buttons.Length; i++)
			{
                buttonPositions.Add(buttons[i].transform.localPosition);
			}
            
			// Gives each button a random remaining slot and removes it, a shuffle without
			// replacement. With slots A, B, C and a draw of 1, button 0 gets B and A, C remain.
			for (int i = 0; i < buttons.Length; i++)
			{
				int newIndex = UnityEngine.Random.Range (0, buttonPositions.Count);
				Vector3 newPos = buttonPositions [newIndex];
				buttonPositions.RemoveAt (newIndex);
				buttons [i].transform.localPosition = newPos;
			}
		}

		void DeactivateButtons()
		{
			IngredientComponent.IsButtonsInteractable = false;
		}
	
		void ActivateButtons()
		{
			IngredientComponent.IsButtonsInteractable = true;
		}
	}
}
