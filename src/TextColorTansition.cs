using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Exceptions for transitions with transitionsColors
/// </summary>
public enum TextColorTansition
{
    /// <summary>
    /// All is 4, not a mix of the others, since 1 | 2 gives 3.
    /// </summary>
    Default = 0,
    Higlight = 1,
    Pressed = 2,
    All = 4
}
