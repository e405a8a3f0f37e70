/*
 * Holds three types: an exception for codec errors, a record whose first stored byte is read as a
 * tag, and a polynomial that writes its coefficient array d as 3-byte groups holding two 12-bit
 * values each.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
internal sealed class CodecException : Exception
{
    public CodecException()
    {
    }
    public CodecException(string message)
        : base(message)
    {
    }
    public CodecException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
    protected CodecException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
internal sealed class TaggedRecord : TFE
{
    public TaggedRecord(bool firstFlag, bool secondFlag, byte[] data)
        : base(CFE.tEc, firstFlag, secondFlag, data)
    {
    }
    /// <summary>
    /// The tag is cast to byte, so for example 300 is stored as 44.
    /// </summary>
    public TaggedRecord(bool firstFlag, int tag, byte[] data)
        : base(CFE.tEc, firstFlag, false, xFt.X3(data, (byte)tag))
    {
    }
    public int GetTag()
    {
        return t[0];
    }
    public byte[] GetPayload()
    {
        return xFt.M3(t, 1, t.Length);
    }
}
internal sealed class Packed12BitPolynomial : AFF
{
    internal Packed12BitPolynomial(TFF parameters)
        : base(parameters)
    {
    }
    public override byte[] sFFiFe(int length)
    {
        byte[] result = new byte[length];
        int reductionParameter = efw.g();
        for (int i = 0; i < efw.T() / 2; i++)
        {
            // For each pair, the values are 0xABC and 0x123 after sFF.B. They become the bytes
            // 0xBC, 0x3A, 0x12. The result must hold 3 * (efw.T() / 2) bytes, and an odd T leaves
            // the last coefficient unwritten.
            result[3 * i] = (byte)sFF.B((uint)(this.d[2 * i] & 0xFFFFu), (uint)reductionParameter);
            result[3 * i + 1] = (byte)((sFF.B((uint)(this.d[2 * i] & 0xFFFFu), (uint)reductionParameter) >> 8) | ((sFF.B((uint)(this.d[2 * i + 1] & 0xFFFFu), (uint)reductionParameter) & 0xF) << 4));
            result[3 * i + 2] = (byte)(sFF.B((uint)(this.d[2 * i + 1] & 0xFFFFu), (uint)reductionParameter) >> 4);
        }

        return result;
    }

    public override void sFFiFY(byte[] bytes)
    {
        for (int i = 0; i < efw.T() / 2; i++)
        {
            // This reverses the packing: 0xBC, 0x3A, 0x12 gives back 0xABC and 0x123.
            this.d[2 * i] = (ushort)((bytes[3 * i] & 0xFF) | (((ushort)(bytes[3 * i + 1] & 0xFF) & 0xF) << 8));
            this.d[2 * i + 1] = (ushort)(((bytes[3 * i + 1] & 0xFF) >> 4) | (ushort)(((ushort)(bytes[3 * i + 2] & 0xFF) & 0xFF) << 4));
        }

        this.d[efw.B() - 1] = 0;
    }
}
