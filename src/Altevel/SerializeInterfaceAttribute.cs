/*
 * Inspector attribute that stores a Type supplied where it is applied.
 */
using System;
using UnityEngine;

namespace Altevel
{
    /// <summary>
    /// <see href="http://forum.unity3d.com/threads/inspector-interface-serialization.211038/"/>
    /// </summary>
    public class SerializeInterfaceAttribute : PropertyAttribute
    {
        public readonly Type PropertyType;

        public SerializeInterfaceAttribute(Type type)
        {
            // Kept readonly so the stored type cannot change after the attribute is built.
            this.PropertyType = type;
        }
    }
}
