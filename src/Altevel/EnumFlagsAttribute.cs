using System;
using UnityEngine;

namespace Altevel
{
    /// <summary>
    /// "To make a drop-down enum bit mask".
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Enum)]
    public class EnumFlagsAttribute : PropertyAttribute
    {
    }
}
