/*
 * Integer range with a current value. Its normalized form is a whole percentage from 0 to 100
 * rather than a fraction.
 */
using UnityEngine;

namespace Altevel.Data
{
    /// <summary>
    /// Represents a range with current value and operations with it
    /// </summary>
    [System.Serializable]
    public class LimitedI : LimitedValue<int>
    {
		public LimitedI()
		{
		}

		public LimitedI(int min, int max, int value)
		{
			SetMinMax(min, max);
			this.Value = value;
		}

        protected override int GetValueNormalized()
        {
            return Normalize(Value, Min, Max);
        }

        /// <summary>
        /// Takes a percentage. With Min 10, Max 30 and input 50: 0.5*20 = 10, plus Min gives 20.
        /// The cast truncates toward zero.
        /// </summary>
        protected override void SetValueNormalized(int valueNormalized)
        {
            Value = (int) (Mathf.Clamp01(valueNormalized / 100f) * GetRange()) + Min;
        }

        public override int GetRange()
        {
            return Max - Min;
        }

        public override int GetValueInsideRange()
        {
            // Unity's int Random.Range excludes Max, so Value never becomes Max here unless Min
            // equals Max.
            return Value = Random.Range(Min, Max);
        }

        /// <returns>[0 : 100]</returns>
        public static int Normalize(int value, int min, int max)
        {
            var range = max - min;

            if (range <= 0)
                return 0;

            value = Mathf.Clamp(value, min, max);
            value -= min;
            // Multiplying before dividing keeps precision in integer math. With value 20 and range
            // 10..30: (10*100)/20 = 50. A very large range could overflow the multiplication.
            value *= 100;
            value /= range;

            return value;
        }

        public static implicit operator int(LimitedI v)
        {
            return v.Value;
        }
    }
}
