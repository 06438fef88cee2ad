/*
 * Inspector data for one game entry, read by UIOurGamesPopup: its sprite and its store bundle id.
 */
using UnityEngine;

namespace Altevel
{
    public class UIGamePreview : MonoBehaviour
    {
        public Sprite GameSprite;
        public string BundleId;
        public string AppleId;
    }
}
