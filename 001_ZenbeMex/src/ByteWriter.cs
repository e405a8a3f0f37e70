/*
 * Forwards bytes and integers to a BinaryWriter2. WriteIntArray picks the encoded width of every
 * element from a single type code.
 */
using System;

/// <summary>
/// Writes values through an underlying binary writer.
/// </summary>
internal sealed class ByteWriter
{
    private readonly BinaryWriter2 writer;
    public ByteWriter(BinaryWriter2 stream)
    {
        writer = stream;
    }
    public void WriteBytes(byte[] data)
    {
        writer.Write(data);
    }
    /// <summary>
    /// Emits one byte holding only the low eight bits of value, so 258 is written as the byte 2.
    /// </summary>
    public void WriteShort(short value)
    {
        writer.Write((byte)value);
    }
    public void WriteUShort(ushort value)
    {
        writer.Write16(value);
    }
    /// <summary>
    /// Accepts codes 0 through 4 and writes the code as one byte. Any other value throws before
    /// anything reaches the stream.
    /// </summary>
    public void WriteCheckedShort(short valueType)
    {
        if (valueType < 0 || valueType > 4)
            throw new InvalidOperationException(StringTable.Get(1247148188));
        writer.Write((byte)valueType);
    }
    /// <summary>
    /// The code is tested per element, so an unknown code throws at the first element. An empty
    /// array writes nothing and never throws. Code 1 writes one byte per value, 2 uses Write16, 3
    /// uses Write32 and 4 writes the value reinterpreted as uint.
    /// </summary>
    public void WriteIntArray(int[] values, short valueType)
    {
        foreach (int value in values)
        {
            switch (valueType)
            {
                case 1:
                    writer.Write((byte)value);
                    break;

                case 2:
                    writer.Write16(value);
                    break;

                case 3:
                    writer.Write32(value);
                    break;

                case 4:
                    writer.Write((uint)value);
                    break;

                default:
                    throw new InvalidOperationException(StringTable.Get(1247148210));
            }
        }
    }
}
