/*
 * Resource record holding a 16-bit first value and a counted array of bytes. The getters call Load
 * before reading, so the fields are filled lazily by ReadBody, which reads firstValue, count and
 * then count single bytes; a new record is reset to empty instead. When serialising, a new record
 * writes the same layout and pads it through PadAndFinish, while other records defer to the base.
 */
using System;
using System.IO;

internal sealed class ByteArrayRecord : ResourceSerializer
{
    private ushort firstValue;
    private ushort count;
    private byte[] bytes;

    public static string GetTypeName()
    {
        return StringDecoder.DecodeString(312653034);
    }

    public ushort GetFirstValue()
    {
        Load();
        return this.firstValue;
    }

    public ushort GetCount()
    {
        Load();
        return this.count;
    }

    public byte GetByteAt(ushort index)
    {
        Load();
        // count is a ushort, so count - 1 is an int. With count 0 it is -1 and every index returns
        // 0; with count 3, indexes 0 to 2 are read.
        if (index > this.count - 1)
        {
            return 0;
        }

        return this.bytes[index];
    }

    internal override void WriteBody(BinaryStreamReader reader)
    {
        base.WriteBody(reader);
    }

    internal override void ReadBody(BinaryStreamReader reader)
    {
        base.ReadBody(reader);
        if (!IsNew())
        {
            reader.Seek(GetByteCount());
            this.firstValue = reader.ReadUInt16();
            this.count = reader.ReadUInt16();
            this.bytes = new byte[this.count];
            for (int i = 0; i < this.count; i++)
            {
                this.bytes[i] = reader.ReadUInt8();
            }

            return;
        }

        Reset();
    }

    internal override void SerializeAndChecksum(out byte[] data, out uint length, out uint checksum)
    {
        if (IsNew())
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (BinaryStreamWriter2 writer = new BinaryStreamWriter2(stream, true))
                {
                    writer.WriteUInt16(this.firstValue);
                    writer.WriteUInt16(this.count);
                    for (int i = 0; i < this.count; i++)
                    {
                        writer.WriteSingleByte(this.bytes[i]);
                    }

                    PadAndFinish(writer, stream, out data, out length, out checksum);
                    return;
                }
            }
        }

        base.SerializeAndChecksum(out data, out length, out checksum);
    }

    private void Reset()
    {
        this.firstValue = 0;
        this.count = 0;
        this.bytes = new byte[0];
    }

    internal override void CopyFrom(ResourceSerializer source)
    {
        if (source == null)
        {
            return;
        }

        ByteArrayRecord other = source as ByteArrayRecord;
        if (other == null)
        {
            // Copying from a record of a different type is rejected.
            throw new ParseException2(StringDecoder.DecodeString(312478711));
        }

        this.firstValue = other.firstValue;
        this.count = other.count;
        // A fresh array is allocated so that this record does not share the source's bytes.
        this.bytes = new byte[other.count];
        Array.Copy(other.bytes, this.bytes, other.count);
    }
}
