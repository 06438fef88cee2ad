/*
 * Lists ingredients; their numeric values index the popup's sprite array, so member order matters.
 */
using Altevel.Data;
using TapticPlugin;
using UnityEngine;

namespace Altevel
{
    public enum Ingredient
    {
        PizzaBase,
        Tomato,
        Cheese,
        Pepper,
        Sausage,
        Onion,
        Cucumber,
        Mushroom,
        Shrimp,
        Olive,
        Bacon,
        Greens
    }
}
