using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadParameters
{
    /// <summary>
    /// Cad double parameter
    /// </summary>
    [ComVisible(false)]
    public class CadDoubleParameter : CadParameter<double>
    {
        /// <summary>
        /// Initializes the specified value.
        /// </summary>
        /// <param name="value">Value.</param>
        public override void Init(CadCodeValue value)
        {
            // Assigning Value also marks the parameter as set.
            Value = value.GetDoubleValue();
        }

        /// <summary>
        /// Initializes the specified value.
        /// </summary>
        /// <param name="value">Value.</param>
        public override void Init(object value)
        {
            // This is an unboxing cast, so a boxed int or float throws InvalidCastException. Only
            // a boxed double is accepted.
            Value = (double)value;
        }

        internal override object GetValueObject()
        {
            return Value;
        }
    }
}
