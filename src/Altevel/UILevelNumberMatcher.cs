/*
 * Keeps the label's first word and replaces the rest with the one-based selected level: "Stage 1"
 * with SelectedLevel 4 becomes "Stage 5".
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Altevel
{
    public class UILevelNumberMatcher : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {
            var text = GetComponent<Text>();
            text.text = text.text.Split(' ').First() + " " + (PlayerProgress.Instance.SelectedLevel + 1);
        }
    }
}
