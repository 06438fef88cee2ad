/*
 * Pairs an ingredient with its sprites; the sprite count also limits recipe size and repeats.
 */
using UnityEngine;

namespace Altevel
{
    public class PizzaPart : MonoBehaviour
    {
        public Ingredient type;
        public Sprite[] images;
    }
}
