using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadParameters
{
    /// <summary>
    /// Cad short parameter
    /// </summary>
    [ComVisible(false)]
    public class CadShortParameter : CadParameter<short>
    {
        /// <summary>
        /// Initializes the specified value.
        /// </summary>
        /// <param name="value">Value.</param>
        public override void Init(CadCodeValue value)
        {
            // Assigning Value also marks the parameter as set.
            Value = value.GetShortValue();
        }

        /// <summary>
        /// Initializes the specified value.
        /// </summary>
        /// <param name="value">Value.</param>
        public override void Init(object value)
        {
            // This is an unboxing cast, so a boxed int, such as an integer literal passed as
            // object, throws InvalidCastException.
            Value = (short) value;
        }

        internal override object GetValueObject()
        {
            return Value;
        }
    }
}
