/*
 * Each time it is enabled, it shows the sprite for the ingredient that the selected level
 * introduces.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Altevel
{
    public class UINewIngredientPopup : MonoBehaviour
    {
        public Image IngredientImage;
        public Sprite[] Sprites;

        private void OnEnable()
        {
            var currentLevel = PlayerProgress.Instance.SelectedLevel;
            // Level 30 gives index 3, so GetIngredient receives 6; Sprites needs an entry at the
            // returned ingredient's value.
            var ingredIndex = currentLevel / 10;
            var ingredient = LevelGenerator.GetIngredient(ingredIndex + 3);
            IngredientImage.sprite = Sprites[(int)ingredient];
        }

    }
}
