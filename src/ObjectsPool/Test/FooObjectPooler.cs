/*
 * Test driver that collects the FooObject templates under it, spreads them one unit apart along x,
 * then takes one pooled clone of each every 0.05 seconds.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace ObjectsPool.Test
{
    public class FooObjectPooler : MonoBehaviour
    {
        public FooObject[] Roots;

        void Start()
        {
            Roots = GetComponentsInChildren<FooObject>(true);
            for (int i = 0; i < Roots.Length; i++)
            {
                Roots[i].transform.position += Vector3.right * i;
            }

            InvokeRepeating("Spawn", 0, 0.05f);
        }

        void Clear()
        {
            ObjectPool.Clear();
        }

        void Spawn()
        {
            foreach (var foo in Roots)
            {
                // Each clone appears at its template's current position and rotation.
                foo.GetFromPool();
            }
        }
    }
}
