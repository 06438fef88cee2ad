using System;
using System.Globalization;
using System.Xml.Serialization;

namespace Altevel.Data
{
    /// <summary>
    /// LimitedValue is an abstract class that provides a value in the left and right bounds of the range.
    /// </summary>
    [Serializable]
    public abstract class LimitedValue<T> : Range<T>
        where T : struct, IEquatable<T>, IComparable<T>
    {
        /// <summary>
        /// Unity writes this field directly on load, which bypasses the clamping in SetValue and
        /// raises no ValueChanged.
        /// </summary>
        [UnityEngine.SerializeField]
        [SerializeProperty("Value")]
        private T value;

        public event TypedEventHandler<LimitedValue<T>, T> ValueChanged;

        /// <summary>
        /// This property is used to access the value of the range for C# code. 
        /// You can use it for XML serialization and database read/save.
        /// </summary>
        [XmlElement]
        public T Value
        {
            get { return GetValue(); }
            set { SetValue(value); }
        }


        /// <summary>
        /// Property returns normalized value of the range value.
        /// Normalization is a linear conversion from the segment of the numerical axis 
        /// [min, max] to a fixed segment defined by the derived class.
        /// </summary>
        [XmlIgnore]
        public T ValueNormalized
        {
            get { return GetValueNormalized(); }
            set { SetValueNormalized(value); }
        }

        protected abstract T GetValueNormalized();
        protected abstract void SetValueNormalized(T v);


        /// <summary>
        /// Method called when a change in the value should be monitored. 
        /// Override this method for inheritance.
        /// </summary>
        protected override void OnMinChanged(T min)
        {
            base.OnMinChanged(min);

            // Raising Min above the value pulls the value up to it silently. ValueChanged is not
            // raised here.
            var comp = value.CompareTo(min);

            if (comp < 0)
            {
                value = min;
            }
        }

        /// <summary>
        /// Method called when a change in the value should be monitored. 
        /// Override this method for inheritance.
        /// </summary>
        protected override void OnMaxChanged(T max)
        {
            base.OnMaxChanged(max);

            var comp = value.CompareTo(max);

            // Lowering Max below the value pulls it down to Max silently, without ValueChanged.
            if (comp > 0)
            {
                value = max;
            }
        }

        /// <summary>
        /// Clamps into [Min, Max] and then raises ValueChanged on every call, even when the stored
        /// value is unchanged.
        /// </summary>
        public void SetValue(T v)
        {
            var comp = v.CompareTo(Min);

            if (comp < 0)
            {
                v = Min;
            }
            else
            {
                comp = v.CompareTo(Max);

                if (comp > 0)
                {
                    v = Max;
                }
            }

            value = v;
            OnValueChanged();
        }

        public T GetValue()
        {
            return value;
        }

        public bool IsValueMinimal()
        {
            return value.Equals(Min);
        }

        public bool IsValueMaximal()
        {
            return value.Equals(Max);
        }

        public void From(LimitedValue<T> other)
        {
            base.From(other);

            // Bounds are copied before Value, so the value is clamped against the new bounds.
            Value = other.Value;
        }

        public void To(LimitedValue<T> other)
        {
            base.To(other);
            // The target gets its bounds before its Value, for the same reason.
            other.Value = Value;
        }


        public override string ToString()
        {
            // Invariant culture keeps a dot as the decimal mark, e.g.
            // {"Min":0,"Max":1.5,"Value":0.5}.
            return string.Format(CultureInfo.InvariantCulture, "{{\"Min\":{0},\"Max\":{1},\"Value\":{2}}}", Min, Max, Value);
        }

        #region Builtin Type Operators




        /// <summary>
        /// Converts the range to its current value.
        /// </summary>
        public static implicit operator T(LimitedValue<T> v)
        {
            return v.Value;
        }

        #endregion
        #region Events
        /// <summary>
        /// Passes the stored value after clamping, not the value that was requested.
        /// </summary>
        protected virtual void OnValueChanged()
        {
            var handler = ValueChanged;
            if (handler != null)
            {
                handler(this, value);
            }
        }

        #endregion
    }
}
