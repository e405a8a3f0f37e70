/*
 * Defines a serializable exception that carries a short code, stored as a single byte. The
 * constructor passes gF2.v(code) to the base and throws ArgumentOutOfRangeException when VFt.i
 * rejects the code. GetObjectData writes the byte and the deserializing constructor reads it back,
 * both under the key from YFP.O(-744892608), so that key must stay the same in both places.
 */
using System.Diagnostics;
using System.Runtime.Serialization;
namespace ZenbeMex
{
    [System.Serializable]
    internal sealed class CodedValueException : RFz
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected readonly byte code;
        public CodedValueException(short code)
            : base(gF2.v(code))
        {
            if (!VFt.i(code))
            {
                throw new System.ArgumentOutOfRangeException(YFP.O(-744892609));
            }
            // The narrowing cast keeps only the low eight bits, and GetCode widens them back to a
            // short.
            this.code = (byte)code;
        }
        private CodedValueException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.code = info.GetByte(YFP.O(-744892608));
        }
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(YFP.O(-744892608), this.code);
        }
        public short GetCode()
        {
            return this.code;
        }
    }
}
