using UnityEngine;

namespace Altevel
{
    /// <summary>
    /// Marks the recipe item the player must add next; hidden once the pizza is cooked or failed,
    /// so the next tray can show it again.
    /// </summary>
    public class ArrowBehaviour : MonoBehaviour
    {
        private GameController Controller { get { return Singleton<GameController>.Instance; } }

        public void ActivateArrow()
        {
            MoveToCurrent();
            gameObject.SetActive(true);
        }

        private void OnEnable()
        {
            Controller.NextIngredient += MoveToCurrent;
            Controller.OnPizzaCooked += Hide;
            Controller.OnPizzaFailed += Hide;
        }

        private void OnDisable()
        {
            Controller.NextIngredient -= MoveToCurrent;
            Controller.OnPizzaCooked -= Hide;
            Controller.OnPizzaFailed -= Hide;
        }

        /// <summary>
        /// Stands beside the board's item at the controller's position.
        /// </summary>
        private void MoveToCurrent()
        {
            Transform board = Singleton<RecipeManager>.Instance.RecipeBoard.transform;
            transform.SetParent(board.GetChild(Controller.CurrentPosition), false);
        }

        private void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
