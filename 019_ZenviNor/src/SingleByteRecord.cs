/*
 * A four-byte chunk body that carries one byte value, with 255 as the default.
 */
using System;

[StringValue]
internal sealed class SingleByteRecord : ChunkDescriptor
{
    public SingleByteRecord()
    {
        this.SetValue(byte.MaxValue);
    }

    public SingleByteRecord(byte[] data)
    {
        // Anything but four bytes is rejected; only the first byte is kept.
        if (data.Length != 4)
        {
            throw new FormatException(ResourceStrings2.GetString(-923666576));
        }
        this.SetValue(data[0]);
    }

    public byte GetValue()
    {
        return this.value;
    }

    public void SetValue(byte value)
    {
        this.value = value;
    }

    private byte value;

    public override int GetId()
    {
        return 943868237;
    }

    public override int GetSize()
    {
        return 1766813793;
    }

    public override int GetCrc()
    {
        return 4;
    }

    public override int GetFlags()
    {
        return 0;
    }

    /// <summary>
    /// Writes the header and then four bytes with the value first and zeros after, the same layout
    /// the byte-array constructor reads.
    /// </summary>
    public override void WriteBody(ZenviNor.StreamContainer stream, int length)
    {
        this.WriteOwnHeader(stream);
        byte[] buffer = new byte[4];
        buffer[0] = this.GetValue();
        stream.Write(buffer);
    }
}
