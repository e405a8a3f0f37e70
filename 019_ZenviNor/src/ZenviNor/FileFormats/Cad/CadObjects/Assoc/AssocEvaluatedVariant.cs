/*
 * Carries one evaluated value together with a CadEntityAttribute code and keeps a separate slot
 * for each value kind: double, int, text, short, byte and a second string. Only the code and the
 * first four slots are public; the short, byte and second-string slots are reached through
 * internal get and set methods. Nothing here ties the code to a slot or clears the other slots
 * when one is set.
 */
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadObjects.Assoc
{
    [ComVisible(false)]
    public class AssocEvaluatedVariant
    {
        private CadEntityAttribute dxfCode;
        private double bitDoubleValue;
        private int bitLongValue;
        private string textValue;
        private short shortValue;
        private byte byteValue;
        private string stringValue;

        public CadEntityAttribute DxfCode
        {
            get
            {
                return this.dxfCode;
            }
            set
            {
                dxfCode = value;
            }
        }
        public double BitDoubleValue
        {
            get
            {
                return this.bitDoubleValue;
            }
            set
            {
                bitDoubleValue = value;
            }
        }
        public int BitLongValue
        {
            get
            {
                return this.bitLongValue;
            }
            set
            {
                bitLongValue = value;
            }
        }
        public string TextValue
        {
            get
            {
                return this.textValue;
            }
            set
            {
                textValue = value;
            }
        }
        internal short GetShortValue()
        {
            return this.shortValue;
        }

        internal void SetShortValue(short value)
        {
            shortValue = value;
        }

        internal byte GetByteValue()
        {
            return this.byteValue;
        }

        internal void SetByteValue(byte value)
        {
            byteValue = value;
        }

        /// <summary>
        /// This string slot is independent of TextValue, so writing one leaves the other unchanged.
        /// </summary>
        internal string GetStringValue()
        {
            return this.stringValue;
        }

        internal void SetStringValue(string value)
        {
            stringValue = value;
        }
    }
}
