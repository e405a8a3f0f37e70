using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadParameters
{
    /// <summary>
    /// Cad binary parameter
    /// </summary>
    [ComVisible(false)]
    public class CadBinaryParameter : CadParameter<byte[]>
    {
        /// <summary>
        /// Data
        /// </summary>
        public byte[] Data
        {
            get
            {
                return Value;
            }

            set
            {
                Value = value;
            }
        }

        /// <summary>
        /// Initializes the specified value.
        /// </summary>
        /// <param name="value">Value.</param>
        public override void Init(CadCodeValue value)
        {
            // Assigning through Data goes through Value, so the parameter is marked as set.
            Data = value.GetBinaryData();
        }

        internal override object GetValueObject()
        {
            // Returns the stored array reference itself, so a caller that changes its contents
            // changes this parameter too.
            return Data;
        }
    }
}
