/*
 * Drives a level-selection button. Number holds a zero-based level index and shows it as one-based
 * text, IsLocked toggles interactivity and label visibility, and Stars sets the image fill. A
 * click stores Number as the selected level and loads the load scene. Awake looks up the text and
 * button, and the Number and IsLocked setters use them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Altevel
{
    /// <summary>
    /// Main level button of LevelSelection gardes
    /// </summary>
    public class UIGameLevelButton : MonoBehaviour
    {

        private int number;
        public int Number
        {
            get
            {
                return number;
            }
            set
            {
                number = value;
                // Display is one-based: Number 0 shows "1".
                numberText.text = (number + 1).ToString();
            }
        }


        public bool IsLocked
        {
            get
            {
                // Locked state is derived from the button, with no separate field.
                return !numberButton.interactable;
            }
            set
            {
                numberButton.interactable = !value;
                numberText.gameObject.SetActive(!value);
            }
        }

        /// <summary>
        /// Number of stars (from 0 to 1)
        /// </summary>
        public float Stars
        {
            get
            {
                return starsImage.fillAmount;
            }
            set
            {
                starsImage.fillAmount = value;
            }
        }

        [SerializeField]
        private Image starsImage;

        [SerializeField]
        private Button numberButton;

        //level number text on a button
        private Text numberText;

        // Use this for initialization
        void Awake()
        {
            numberText = GetComponentInChildren<Text>();
            // Until Number is assigned, this shows the raw zero-based value; the setter later
            // writes the one-based text.
            numberText.text = Number.ToString();
            // Replaces the serialized reference with the Button on this same object.
            numberButton = GetComponent<Button>();
            numberButton.onClick.AddListener(OnLevelButtonClick);
        }

        public void OnLevelButtonClick()
        {
            PlayerProgress.Instance.SelectedLevel = Number;
            Singleton<SceneManager>.Instance.LoadLoadScene();
        }
    }
}
