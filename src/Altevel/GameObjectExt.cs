using UnityEngine;

namespace Altevel
{
    public static class GameObjectExt
    {
        /// <summary>
        /// Every object of the type in the loaded scenes, the inactive ones too when asked.
        /// </summary>
        public static T[] FindObjects<T>(bool includeInactive) where T : Object
        {
            return Object.FindObjectsOfType<T>(includeInactive);
        }
    }
}
