using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadParameters
{
    /// <summary>
    /// Cad string parameter.
    /// </summary>
    [ComVisible(false)]
    public class CadStringParameter : CadParameter<string>
    {
        /// <summary>
        /// Initializes the specified value.
        /// </summary>
        /// <param name="value">Value.</param>
        public override void Init(CadCodeValue value)
        {
            // Assigning Value also marks the parameter as set.
            Value = value.GetStringValue();
        }

        /// <summary>
        /// Initializes the specified value.
        /// </summary>
        /// <param name="value">Value.</param>
        public override void Init(object value)
        {
            // A null reference passes this cast and still marks the parameter as set.
            Value = (string)value;
        }

        internal override object GetValueObject()
        {
            return Value;
        }
    }
}
