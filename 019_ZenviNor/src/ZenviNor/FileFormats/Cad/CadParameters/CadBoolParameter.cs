using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadParameters
{
    /// <summary>
    /// Cad boolean parameter
    /// </summary>
    [ComVisible(false)]
    public class CadBoolParameter : CadParameter<bool>
    {
        /// <summary>
        /// Initializes the specified value.
        /// </summary>
        /// <param name="value">Value.</param>
        public override void Init(CadCodeValue value)
        {
            // Assigning Value also marks the parameter as set.
            Value = value.GetBoolValue();
        }

        internal override object GetValueObject()
        {
            // The bool is boxed into a new object on each call.
            return Value;
        }
    }
}
