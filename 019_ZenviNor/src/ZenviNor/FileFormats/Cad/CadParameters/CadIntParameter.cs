using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadParameters
{
    /// <summary>
    /// Cad integer parameter
    /// </summary>
    [ComVisible(false)]
    public class CadIntParameter : CadParameter<int>
    {
        /// <summary>
        /// Initializes the specified value.
        /// </summary>
        /// <param name="value">Value.</param>
        public override void Init(CadCodeValue value)
        {
            // Assigning Value also marks the parameter as set.
            Value = value.GetIntValue();
        }

        /// <summary>
        /// Initializes the specified value.
        /// </summary>
        /// <param name="value">Value.</param>
        public override void Init(object value)
        {
            // This is an unboxing cast, so a boxed short or long throws InvalidCastException. Only
            // a boxed int is accepted.
            Value = (int)value;
        }

        internal override object GetValueObject()
        {
            return Value;
        }
    }
}
