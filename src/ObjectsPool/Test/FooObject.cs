using UnityEngine;

// ReSharper disable once CheckNamespace
namespace ObjectsPool.Test
{
    /// <summary>
    /// Test object that flies forward for two seconds, then returns to the pool.
    /// </summary>
    public class FooObject : MonoBehaviour
    {
        private Vector3 frw;
        private Vector3 p;
        private Transform t;

        /// <summary>
        /// Start pose is read on each enable because the pool repositions clones before activating
        /// them.
        /// </summary>
        public void OnEnable()
        {
            t = transform;
            frw = t.forward;
            p = t.position;
            Invoke("Destroy", 2);
        }

        private void Update()
        {
            // Moves 100 units per second along the forward axis captured at enable.
            p += frw * 100 * Time.deltaTime;
            t.position = p;
        }

        public void Destroy()
        {
            this.ReturnToPool();
        }
    }
}
