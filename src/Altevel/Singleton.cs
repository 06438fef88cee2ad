using UnityEngine;

namespace Altevel
{
    /// <summary>
    /// One instance per type, found in the scene or made by SingletonUtils on first access. The
    /// cached instance compares equal to null once destroyed, so after a scene load the next
    /// access finds the new scene's one.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get { return SingletonUtils.GetOrCreate(ref instance); }
        }
    }
}
