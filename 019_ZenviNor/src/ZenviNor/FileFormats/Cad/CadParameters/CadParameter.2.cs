using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadParameters
{
    /// <summary>
    /// Cad parameter generic implementation
    /// </summary>
    /// <typeparam name="T">Value type, usually primitive .NET data types</typeparam>
    [ComVisible(false)]
    public abstract class CadParameter<T> : CadParameter
    {
        /// <summary>
        /// Holds default(T) until assigned: zero, false or null.
        /// </summary>
        private T storedValue;

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public T Value
        {
            get { return storedValue; }
            set
            {
                // The flag is raised on any assignment, including default(T) or null. So "set"
                // means assigned, not non-empty.
                SetValueSet(true);
                storedValue = value;
            }
        }

        /// <summary>
        /// Initializes the specified value.
        /// </summary>
        /// <param name="value">Value.</param>
        public override void Init(object value)
        {
            // This is an unboxing cast to T, so the boxed value must be exactly T or
            // InvalidCastException is thrown.
            Value = (T)value;
        }
    }
}
