/*
 * Finds or creates the single scene instance of a MonoBehaviour type. GetOrCreate returns the
 * cached reference when it is set; otherwise CreateSingleton searches the scene, inactive objects
 * included. If no instance exists, it instantiates a named prefab from Resources when the type
 * carries SingletonPrefabAttribute, or else adds the component to a new empty GameObject named
 * after the type.
 */
using System;
using UnityEngine;

namespace Altevel
{
    public static class SingletonUtils
    {
        public static T CreateSingleton<T>() where T : MonoBehaviour
        {
            T singleton = FindSingleton<T>();
            if (singleton != null)
            {
                return singleton;
            }
            SingletonPrefabAttribute attribute;
            // The prefab route never falls back to autocreation: if loading fails, the caller
            // receives null.
            return HasPrefabAttribute<T>(out attribute) ? CreateFromResources<T>(attribute) : AutocreateSingleton<T>();
        }

        private static bool HasPrefabAttribute<T>(out SingletonPrefabAttribute attribute)
        {
            attribute = Attribute.GetCustomAttribute(typeof(T), typeof(SingletonPrefabAttribute)) as SingletonPrefabAttribute;
            return attribute != null;
        }

        private static T CreateFromResources<T>(SingletonPrefabAttribute attribute) where T : MonoBehaviour
        {
            string prefabName = attribute.Name;
            Type type = typeof(T);
            // An empty prefab name and a prefab missing from Resources both log an error and
            // return null.
            if (string.IsNullOrEmpty(prefabName))
            {
                KLogger.LogError("Prefab name is empty for Singleton type of '{0}'.", type);
                return null;
            }

            GameObject prefab = Resources.Load<GameObject>(prefabName);
            if (prefab == null)
            {
                KLogger.LogError("Could not find Prefab '{0}' in Resources for loading Singleton type of '{1}'.", prefabName, type);
                return null;
            }

            GameObject instance= GameObject.Instantiate(prefab);
            // The instance takes the prefab name rather than the default clone name.
            instance.name = prefabName;
            // Searches the prefab's root first, then its children including inactive ones, and
            // adds the component to the root only if neither has it.
            T singleton = instance.GetComponent<T>();
            if (singleton != null)
            {
                return singleton;
            }

            singleton = LinqExt.FirstOrDefault(instance.GetComponentsInChildren<T>(true));
            if (singleton != null)
            {
                return singleton;
            }

            KLogger.LogWarning("There wasn't a component type of '{0}' inside prefab '{1}'. Autoadding.", type, prefabName);
            return instance.AddComponent<T>();
        }

        private static T AutocreateSingleton<T>() where T : MonoBehaviour
        {
            Type type = typeof(T);
            GameObject go = new GameObject("[Singleton]" + type.Name);

            T singleton = go.AddComponent<T>();

            KLogger.LogFormat("Autocreating Singleton type of '{0}'. GameObject '{1}'", type, go.name);
            return singleton;
        }
        /// <summary>
        /// Takes the caller's cached field by ref so that the found or created instance is stored
        /// for later calls; a destroyed Unity object compares equal to null and is replaced.
        /// </summary>
        public static T GetOrCreate<T>(ref T instance) where T : MonoBehaviour
        {
            if (instance != null)
            {
                return instance;
            }

            instance = CreateSingleton<T>();
            return instance;
        }

        public static T FindSingleton<T>() where T : MonoBehaviour
        {
            // With duplicates, keeps element 0 and immediately destroys the whole GameObjects of
            // the rest, so the order FindObjects returns decides which one survives.
            T[] singletons = GameObjectExt.FindObjects<T>(includeInactive: true);
            if (singletons.Length <= 0)
            {
                return null;
            }

            T instance = singletons[0];
            if (singletons.Length == 1 )
            {
                return instance;
            }

            for (int i = 1; i < singletons.Length; ++i)
            {
                UnityEngine.Object.DestroyImmediate(singletons[i].gameObject);
            }

            KLogger.LogError("There is more than one instance of Singleton type of '{0}'. Keeping the first. Destroying the others.", typeof(T));
            return instance;
        }
    }
}
