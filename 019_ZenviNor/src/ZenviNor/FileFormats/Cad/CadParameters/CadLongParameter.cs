using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadParameters
{
    /// <summary>
    /// Cad long parameter
    /// </summary>
    [ComVisible(false)]
    public class CadLongParameter : CadParameter<long>
    {
        /// <summary>
        /// Initializes the specified value.
        /// </summary>
        /// <param name="value">Value.</param>
        public override void Init(CadCodeValue value)
        {
            // Assigning Value also marks the parameter as set.
            Value = value.GetLongValue();
        }

        /// <summary>
        /// Initializes the specified value.
        /// </summary>
        /// <param name="value">Value.</param>
        public override void Init(object value)
        {
            // This is an unboxing cast, so a boxed int throws InvalidCastException even though the
            // number would fit.
            Value = (long)value;
        }

        internal override object GetValueObject()
        {
            return Value;
        }
    }
}
