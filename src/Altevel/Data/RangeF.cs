/*
 * Float specialization of Range whose span is Max minus Min and whose random pick can include
 * either bound.
 */
using UnityEngine;

namespace Altevel.Data
{
    [System.Serializable]
    public class RangeF : Range<float>
    {
        public RangeF()
        {
        }

        public RangeF(float min, float max)
        {
            SetMinMax(min, max);
        }

        public override float GetRange()
        {
            return Max - Min;
        }

        public override float GetValueInsideRange()
        {
            return Random.Range(Min, Max);
        }
    }
}
