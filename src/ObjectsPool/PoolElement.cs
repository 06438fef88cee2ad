using UnityEngine;

// ReSharper disable once CheckNamespace
namespace ObjectsPool
{
    /// <summary>
    /// Marker on each pooled clone; deactivating the object by any means sends it back to its pool.
    /// </summary>
    public class PoolElement : MonoBehaviour
    {
        public GameObject Original;
        internal bool IsInPool { get; set; }

        private bool isDisposed;

        protected virtual void OnDisable()
        {
            ReturnToThePool();
        }

        /// <summary>
        /// Disposed elements no longer return. A clone destroyed while active was already pushed by
        /// OnDisable, which runs first; the pool drops it when it is taken.
        /// </summary>
        protected virtual void OnDestroy()
        {
            isDisposed = true;
        }

        protected virtual void OnApplicationQuit()
        {
            isDisposed = true;
        }

        public void ReturnToThePool()
        {
            if (isDisposed || IsInPool)
            {
                return;
            }

            ObjectPool.ReturnPoolElement(this);
        }

        /// <summary>
        /// Flags only; the GameObject itself is not destroyed.
        /// </summary>
        public void Destroy()
        {
            isDisposed = true;
        }
    }
}
