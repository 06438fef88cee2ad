/*
 * Inspector attribute naming a property by string. Range uses it on its private min and max fields
 * with the names of their public properties.
 */
using UnityEngine;

namespace Altevel
{
    public class SerializePropertyAttribute : PropertyAttribute
    {
        public readonly string Name;
        public readonly bool ExecuteInEditMode;

        /// <summary>
        /// The one-argument form enables edit-mode execution by default.
        /// </summary>
        public SerializePropertyAttribute(string propertyName)
        {
            Name = propertyName;
            ExecuteInEditMode = true;
        }

        public SerializePropertyAttribute(string propertyName, bool executeInEditMode)
        {
            Name = propertyName;
            ExecuteInEditMode = executeInEditMode;
        }
    }
}
