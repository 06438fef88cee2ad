/*
 * Test projectile that flies along its forward direction at 100 units per second and returns
 * itself to the pool two seconds after each enable.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace ObjectsPool.Test
{
    public class FooObject : MonoBehaviour
    {
        private Vector3 forward;
        private Vector3 position;
        private Transform cachedTransform;

        public void OnEnable()
        {
            // Position and direction are captured again on every enable because pooled clones are
            // moved between uses.
            cachedTransform = transform;
            forward = cachedTransform.forward;
            position = cachedTransform.position;
            Invoke("Destroy", 2);
        }

        private void Update()
        {
            position += forward * 100 * Time.deltaTime;
            cachedTransform.position = position;
        }

        public void Destroy()
        {
            this.ReturnToPool();
        }
    }
}
