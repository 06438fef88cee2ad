/*
 * Generic min/max pair for comparable value types. All changes go through setters that call
 * CheckBorders and then raise MinChanged or MaxChanged through virtual hooks. LimitedValue
 * overrides those hooks to clamp its current value. SerializeProperty on the fields names the
 * public property that matches each backing field.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace Altevel.Data
{
    [Serializable]
    public abstract class Range<T>
        where T : struct, IEquatable<T>, IComparable<T>
    {
        [SerializeProperty("Min"), UnityEngine.SerializeField]
        private T min;

        [SerializeProperty("Max"), UnityEngine.SerializeField]
        private T max;

        public event TypedEventHandler<Range<T>, T> MinChanged;

        public event TypedEventHandler<Range<T>, T> MaxChanged;

        /// <summary>
        /// Left border value.
        /// </summary>
        [XmlElement]
        public T Min
        {
            get { return GetMinValue(); }
            set { SetMinValue(value); }
        }

        /// <summary>
        /// Right border value.
        /// </summary>
        [XmlElement]
        public T Max
        {
            get { return GetMaxValue(); }
            set { SetMaxValue(value); }
        }

        public abstract T GetRange();
        public abstract T GetValueInsideRange();

        public T GetMaxValue()
        {
            return max;
        }

        /// <summary>
        /// If the new max is below min, CheckBorders moves min down to it. Only the max hook runs
        /// in that case.
        /// </summary>
        public void SetMaxValue(T v)
        {
            max = v;
            CheckBorders();
            OnMaxChanged(max);
        }

        /// <summary>
        /// A min above max is pulled back to max by CheckBorders, so Min can never exceed Max after
        /// a setter.
        /// </summary>
        public void SetMinValue(T v)
        {
            min = v;
            CheckBorders();
            OnMinChanged(min);
        }

        /// <summary>
        /// Assigns both bounds before checking, so order does not matter. Both hooks then run, the
        /// min hook first.
        /// </summary>
        public void SetMinMax(T minValue, T maxValue)
        {
            min = minValue;
            max = maxValue;
            CheckBorders();
            OnMinChanged(min);
            OnMaxChanged(max);
        }

        public T GetMinValue()
        {
            return min;
        }

        /// <summary>
        /// Shallow copy. Field-like events are copied with the object, so the clone keeps the same
        /// subscribers.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        public virtual void From(Range<T> other)
        {
            SetMinMax(other.Min, other.Max);
        }

        public virtual void To(Range<T> other)
        {
            other.SetMinMax(Min, Max);
        }

        public override string ToString()
        {
            // Uses the invariant culture so float bounds always use a dot. The result looks like
            // {"Min":1,"Max":5}.
            return string.Format(CultureInfo.InvariantCulture, "{{\"Min\":{0},\"Max\":{1}}}", Min, Max);
        }

        private void CheckBorders()
        {
            var comp = min.CompareTo(max);

            if (comp > 0)
            {
                min = max;
            }
        }

        #region Events

        protected virtual void OnMinChanged(T args)
        {
            var handler = MinChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        protected virtual void OnMaxChanged(T args)
        {
            var handler = MaxChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        #endregion
    }
}
