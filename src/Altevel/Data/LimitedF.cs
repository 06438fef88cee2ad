/*
 * Float range with a current value that LimitedValue keeps inside Min and Max. The normalized form
 * maps Min to 0 and Max to 1.
 */
using UnityEngine;

namespace Altevel.Data
{
    /// <summary>
    /// Represents a range with current value and operations with it
    /// </summary>
    [System.Serializable]
    public class LimitedF : LimitedValue<float>
    {
		public LimitedF()
		{
		}

		public LimitedF(float min, float max, float value)
		{
			// Bounds must be set before Value. Setting Value first would clamp it against the
			// default 0..0 bounds and leave it at 0.
			SetMinMax(min, max);
			this.Value = value;
		}

        protected override float GetValueNormalized()
        {
            return Normalize(Value, Min, Max);
        }

        protected override void SetValueNormalized(float valueNormalized)
        {
            // Inverse of Normalize, with input clamped to 0..1. For example, with Min 5, Max 10
            // and input 0.5, the result is 0.5*5+5 = 7.5.
            Value = Mathf.Clamp01(valueNormalized) * GetRange() + Min;
        }

        public override float GetRange()
        {
            return Max - Min;
        }

        public override float GetValueInsideRange()
        {
            // Unity's float Random.Range can return Max itself. The result is stored as Value as
            // well as returned.
            return Value = Random.Range(Min, Max);
        }

        /// <returns>[0 : 1]</returns>
        public static float Normalize(float value, float min, float max)
        {
            // With Min 5 and Max 10, a value of 7.5 gives 2.5/5 = 0.5. Values outside the range
            // are clamped first, and an empty or inverted range returns 0.
            var range = max - min;

            if (range <= 0)
                return 0;

            value = Mathf.Clamp(value, min, max);
            value -= min;
            value /= range;

            return value;
        }

        /// <returns>[0 : 1]</returns>
        public static float Normalize(float value, LimitedF r)
        {
            return Normalize(value, r.Min, r.Max);
        }

        public static implicit operator float(LimitedF v)
        {
            return v.Value;
        }
    }
}
