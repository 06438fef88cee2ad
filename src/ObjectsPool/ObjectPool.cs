/*
 * Keeps reusable clones of prefabs in static stacks keyed by the original GameObject. Getting an
 * object pops a clone, places it and optionally activates it; the pool is created with 4 clones on
 * first use and grows by 16 whenever it is empty. Each clone carries a PoolElement holding its
 * Original and an IsInPool flag, and that element's OnDisable returns it, so deactivating a clone
 * anywhere sends it back. The extension methods expose the same calls on GameObjects and
 * components.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace ObjectsPool
{
    public static class ObjectPoolExtensions
    {
        public static GameObject GetFromPool(this GameObject original, bool activateObject = true)
        {
            return ObjectPool.GetObject(original, activateObject);
        }

        public static T GetFromPool<T>(this T component, bool activateObject = true, bool activateComponent = true) where T : MonoBehaviour
        {
            return ObjectPool.GetComponent(component, activateObject, activateComponent);
        }

        public static void ReturnToPool(this GameObject instance)
        {
            ObjectPool.ReturnObject(instance);
        }

        public static void ReturnToPool<T>(this T component) where T : MonoBehaviour
        {
            ObjectPool.ReturnComponent(component);
        }
    }

    public static class ObjectPool
    {
        /// <summary>
        /// First pool size; an empty pool grows by four times this, 16 clones.
        /// </summary>
        public const int EXPANSION_SIZE = 4;

        private static Transform mainRoot;

        internal static Transform MainRoot
        {
            get
            {
                if (mainRoot == null)
                {
                    mainRoot = new GameObject("Pools").transform;
                }

                return mainRoot;
            }
        }

        /// <summary>
        /// Keyed by the prefab reference itself, so different prefabs never share clones.
        /// </summary>
        internal static readonly Dictionary<GameObject, Stack<PoolElement>> Pool
                  = new Dictionary<GameObject, Stack<PoolElement>>();

        public static Stack<PoolElement> CreatePool(GameObject original, int size)
        {
            if (original == null)
            {
                throw new ArgumentNullException("original");
            }

            // Calling CreatePool again for an existing prefab keeps its stack and adds size more
            // clones to it.
            if (!Pool.ContainsKey(original))
            {
                Pool.Add(original, new Stack<PoolElement>(size));
            }

            return ExpandPool(original, size);
        }

        public static Stack<PoolElement> CreatePool<T>(T originalComponent, int size) where T : Component
        {
            if (originalComponent == null)
            {
                throw new ArgumentNullException("originalComponent");
            }

            return CreatePool(originalComponent.gameObject, size);
        }

        public static Stack<PoolElement> ExpandPool(GameObject original, int count)
        {
            Stack<PoolElement> stack = Pool[original];

            for (int i = 0; i < count; i++)
            {
                // Each clone is deactivated as soon as it is created, so it waits hidden until it
                // is taken.
                GameObject go = UnityEngine.Object.Instantiate(original);
                go.SetActive(false);

                PoolElement element = go.GetComponent<PoolElement>();
                if (element == null)
                {
                    element = go.AddComponent<PoolElement>();
                }
                // Points the clone back at its prefab so that ReturnPoolElement can find the right
                // stack.
                element.Original = original;

                stack.Push(element);
            }

            return stack;
        }

        public static GameObject GetObject(GameObject original, bool activateObject = true)
        {
            var transform = original.transform;
            return GetObject(original, transform.position, transform.rotation, activateObject);
        }

        public static GameObject GetObject(GameObject original, Vector3 position, Quaternion rotation, bool activateObject = true)
        {
            Stack<PoolElement> stack;
            // The first request for an unknown prefab builds its pool on the spot.
            if (!Pool.TryGetValue(original, out stack))
            {
                stack = CreatePool(original, EXPANSION_SIZE);
            }

            if (stack.Count > 0)
            {
                PoolElement element = stack.Pop();
                // A clone destroyed while taken was still pushed back by its OnDisable; it is dropped.
                if (element == null)
                {
                    return GetObject(original, position, rotation, activateObject);
                }
                // Cleared before activation so that a later disable counts as a return.
                element.IsInPool = false;

                Transform transform = element.transform;
                transform.position = position;
                transform.rotation = rotation;

                // With activateObject false, the clone is already off the stack but stays inactive
                // until the caller activates it.
                if (activateObject)
                {
                    element.gameObject.SetActive(true);
                }

                return element.gameObject;
            }
            
            // Empty stack: adds 16 clones and retries, so the next call finds a clone to pop.
            ExpandPool(original, EXPANSION_SIZE * 4);
            return GetObject(original, position, rotation, activateObject);
        }

        public static T GetComponent<T>(T component, bool activateObject = true, bool activateComponent = true) where T : MonoBehaviour
        {
            Transform transform = component.transform;
            return GetComponent(component, transform.position, transform.rotation, activateObject, activateComponent);
        }

        public static T GetComponent<T>(T component, Vector3 position, Quaternion rotation, bool activateObject = true, bool activateComponent = true) where T : MonoBehaviour
        {
            // The component's own GameObject is the pool key, so every clone has the matching
            // component on its root.
            T t = GetObject(component.gameObject, position, rotation, activateObject).GetComponent<T>();

            if (activateComponent)
            {
                t.enabled = true;
            }

            return t;
        }

        public static void ReturnObject(GameObject instance)
        {
            // Needs the PoolElement that ExpandPool puts on every clone it makes.
            ReturnPoolElement(instance.GetComponent<PoolElement>());
        }

        public static void ReturnComponent<T>(T instance, bool deactivateComponent = false) where T : MonoBehaviour
        {
            if (deactivateComponent)
            {
                instance.enabled = false;
            }

            ReturnPoolElement(instance.gameObject.GetComponent<PoolElement>());
        }

        public static void ReturnPoolElement(PoolElement instance)
        {
            // A second return of the same clone stops here, so it is pushed only once.
            if (instance.IsInPool)
            {
                return;
            }

            instance.IsInPool = true;
            GameObject original = instance.Original;

            // A clone without an Original is marked as returned but left active and unstacked.
            if (original == null)
            {
                return;
            }

            // Deactivating re-enters through OnDisable, but IsInPool is already true, so that
            // nested call stops at once.
            if (instance.gameObject.activeSelf)
            {
                instance.gameObject.SetActive(false);
            }

            // A clone whose pool was cleared while it was taken is deactivated but not stacked.
            Stack<PoolElement> stack;
            if (Pool.TryGetValue(original, out stack))
            {
                stack.Push(instance);
            }
        }

        public static void ClearObjectPool(GameObject original)
        {
            // The dictionary indexer throws KeyNotFoundException for a prefab that has no pool.
            Stack<PoolElement> stack = Pool[original];

            foreach (var poolElement in stack)
            {
                // PoolElement.Destroy only marks the element disposed; the pooled GameObjects
                // themselves are left in the scene.
                poolElement.Destroy();
            }

            stack.Clear();
            Pool.Remove(original);
        }

        public static void ClearObjectPool(PoolElement instance)
        {
            // Clears the whole pool that this clone belongs to, found through its Original.
            ClearObjectPool(instance.Original);
        }

        /// <summary>
        /// Drops every pool; clones already handed out keep their Original and are only
        /// deactivated on return.
        /// </summary>
        public static void Clear()
        {
            foreach (KeyValuePair<GameObject, Stack<PoolElement>> pair in Pool)
            {
                foreach (var poolElement in pair.Value)
                {
                    poolElement.Destroy();
                }
            }

            Pool.Clear();
        }
    }
}
