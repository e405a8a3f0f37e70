/*
 * Wraps one Color2 value as an image header record with fixed signature, version, flags and
 * reserved values. It is built from a Color2 directly or from an 8-byte big-endian buffer whose
 * first two bytes hold the value. ReadFields writes the signature, then an 8-byte block holding
 * the value in its first two bytes.
 */
using SelneNo;

[Configuration(FormatKind.Explicit)]
[Label]
internal sealed class ElementCode : ImageHeaderBase
{
    private Color2 code;

    [DefaultConstructor]
    public ElementCode()
    {
        Code = default(Color2);
    }

    public ElementCode(Color2 code)
    {
        Code = code;
    }

    public ElementCode(byte[] data)
    {
        // A buffer of any other length throws PsdFormatException2 with the runtime type name in
        // the message.
        if (data.Length != 8)
        {
            throw new PsdFormatException2(StringTable.GetString(1522723197) + GetType()?.ToString() + StringTable.GetString(1522723774));
        }

        short value = BigEndianConverter.ReadBigEndianInt16(data, 0);
        Code = (Color2)value;
    }

    [Serialized]
    public Color2 Code
    {
        get
        {
            return code;
        }

        set
        {
            code = value;
        }
    }

    public override int GetSignature()
    {
        return 943868237;
    }

    public override int GetVersion()
    {
        return 1818455154;
    }

    public override int GetFlags()
    {
        return 8;
    }

    public override int GetReserved()
    {
        return 6;
    }

    public override void ReadFields(StreamContainer stream, int padding)
    {
        WriteSignature(stream);
        byte[] data = new byte[8];
        BigEndianConverter.GetBytesBigEndianInt16((short)Code).CopyTo(data, 0);
        stream.Write(data);
    }
}
