using UnityEngine;

namespace Altevel
{
    public static class MonoExt
    {
        /// <summary>
        /// Fetches the component from the owner's GameObject once and keeps it in the field.
        /// </summary>
        public static T GetComponent<T>(Component owner, ref T field) where T : Component
        {
            if (field == null)
            {
                field = owner.GetComponent<T>();
            }
            return field;
        }
    }
}
