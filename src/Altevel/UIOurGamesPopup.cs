/*
 * Popup that pages through UIGamePreview children, showing each one's sprite. When the image is
 * clicked, it opens the store page for the entry on screen. The current index changes only through
 * the next and previous buttons. The entry to open is found again by matching the displayed
 * sprite.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Altevel
{
    public class UIOurGamesPopup : MonoBehaviour
    {
        public Image GameImage;
        public Button GameButton;

        public Button NextButton;
        public Button PreviousButton;

        UIGamePreview[] previews;
        public bool IsNotCyclic;
        int current;

        private void Awake()
        {
            // Includes inactive children is not requested, so only active previews are found. At
            // least one is needed, because SetSprite(0) runs next.
            previews = GetComponentsInChildren<UIGamePreview>();

            NextButton.onClick.AddListener(NextClick);
            PreviousButton.onClick.AddListener(PreviousClick);
            GameButton.onClick.AddListener(OpenReference);

            SetSprite(current);
        }

        void NextClick()
        {
            current += 1;

            // Cyclic mode wraps past the last entry to 0. Non-cyclic mode relies on SetSprite
            // hiding the end buttons to keep the index in range.
            if (!IsNotCyclic && current == previews.Length)
                current = 0;

            SetSprite(current);
        }

        void PreviousClick()
        {
            current -= 1;

            if (!IsNotCyclic && current == -1)
                current = previews.Length - 1;

            SetSprite(current);
        }

        void SetSprite(int index)
        {
            GameImage.sprite = previews[index].GameSprite;

            if (IsNotCyclic)
            {
                // In non-cyclic mode, Previous is hidden on the first entry and Next on the last.
                // With a single entry, both are hidden.
                PreviousButton.gameObject.SetActive(index != 0);
                NextButton.gameObject.SetActive(index != previews.Length - 1);
            }
        }

        void OpenReference()
        {
            var preview = GetPreview();

            // Developed games, no bundle only devoloper
            if (preview.BundleId == Application.companyName)
            {
                AboutUs.OpenCompanyPage(Application.companyName);
            }

			// Our games, with bundle
			else
            {
                AboutUs.OpenBundlePage(preview.BundleId);
            }
        }

        public UIGamePreview GetPreview()
        {
            // Returns the first preview whose sprite is displayed, so entries sharing a sprite
            // resolve to the earliest one. First throws if no sprite matches.
            return previews.Where(preview => preview.GameSprite == GameImage.sprite).First();
        }
    }
}
