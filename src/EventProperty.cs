/*
 * Wraps a value-type field so that each assignment to Value raises ValueChanged. It also raises
 * ValueZeroOrNull when the new value is less than or equal to default(T). The implicit conversion
 * lets the wrapper be read as a plain T.
 */
using System;
using System.Linq.Expressions;

//Simple class which auto-dispatches events when the values are being changed.

    public class EventProperty<T>
    {
        public event Action<T> ValueChanged;
        public event Action<T> ValueZeroOrNull;

        private T _value;
        private static Func<T, T, bool> _lessThanOrEqualToLambda;

        public EventProperty()
        {
            if (!typeof (T).IsValueType)
            {
                throw new Exception(typeof (T) + " is not a valueA type!");
            }
        }

        public T Value
        {
            get { return _value; }
            set
            {
                // Both events fire on every set, even when the new value equals the old one.
                _value = value;

                if (ValueChanged != null)
                {
                    ValueChanged(_value);
                }
                if (ValueZeroOrNull != null)
                {
                    // The comparison runs only when ValueZeroOrNull has subscribers; for an int,
                    // setting -3 fires it because -3 <= 0.
                    if (LessThanOrEqualTo(_value, default (T))) //LessThan will also cover.
                    {
                        ValueZeroOrNull(_value);
                    }
                }
            }
        }

        /// <summary>
        /// Builds and compiles a &lt;= expression on each call and stores it in the static field.
        /// Expression.LessThanOrEqual throws for value types without a &lt;= operator, such as
        /// bool.
        /// </summary>
        private static bool LessThanOrEqualTo(T valueA, T valueB)
        {
            var paramA = Expression.Parameter(typeof (T), "a");
            var paramB = Expression.Parameter(typeof (T), "b");
            var body = Expression.LessThanOrEqual(paramA, paramB);

            _lessThanOrEqualToLambda =
                Expression.Lambda<Func<T, T, bool>>(body, paramA, paramB).Compile();

            return _lessThanOrEqualToLambda(valueA, valueB);
        }

        public static implicit operator T(EventProperty<T> eventProperty)
        {
            return eventProperty.Value;
        }
    }
