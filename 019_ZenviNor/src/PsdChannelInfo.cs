/*
 * Holds one image channel's compression type, id, data, extra data and an explicit length, and
 * writes them in big-endian form. WriteChannelInfo writes the id and total length, and
 * WriteImageData writes the compression code followed by the data. DecodePackBits expands
 * run-length data from a stream into a buffer. CloneAll and Clone make shallow copies.
 */
using System.IO;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;

[StringValue]
internal sealed class PsdChannelInfo
{
    private CompressionType3 compression;
    private short channelId;
    private byte[] data;
    private byte[] extraData;
    private int dataLength;

    public CompressionType3 GetCompression()
    {
        return this.compression;
    }

    public void SetCompression(CompressionType3 value)
    {
        this.compression = value;
    }

    public short GetChannelId()
    {
        return this.channelId;
    }

    public void SetChannelId(short value)
    {
        this.channelId = value;
    }

    /// <summary>
    /// With data present, returns 2 plus the data length, matching the 2-byte compression code and
    /// data that WriteImageData writes; e.g. 100 data bytes give 102. Without data it returns the
    /// value from SetDataLength.
    /// </summary>
    public int GetTotalLength()
    {
        var length = 2;
        if (this.GetData() != null)
        {
            length += this.GetData().Length;
        }

        if (this.data == null)
        {
            return this.dataLength;
        }

        return length;
    }

    internal void SetDataLength(int value)
    {
        this.dataLength = value;
    }

    internal byte[] GetData()
    {
        return this.data;
    }

    internal void SetData(byte[] value)
    {
        this.data = value;
    }

    internal byte[] GetExtraData()
    {
        return this.extraData;
    }

    internal void SetExtraData(byte[] value)
    {
        this.extraData = value;
    }

    /// <summary>
    /// Expands PackBits run-length data into buffer starting at offset, until length bytes are
    /// written or the buffer ends. A run already started is finished even if it passes length; only
    /// the buffer end cuts it short.
    /// </summary>
    internal static void DecodePackBits(Stream stream, byte[] buffer, int offset, int length)
    {
        int written = 0;
        while (written < length && offset + written < buffer.Length)
        {
            // ReadByte returns -1 at stream end, which this cast turns into 255. A truncated
            // stream therefore keeps producing repeat runs of 255 until length is reached.
            byte value = (byte)stream.ReadByte();
            var count = (int)value;
            // A header below 128 copies the next header + 1 bytes literally; e.g. 2 copies 3
            // bytes.
            if (count < 128)
            {
                count++;
                while (count != 0)
                {
                    // Stops writing at the buffer end, and so does the outer loop.
                    if (offset + written >= buffer.Length)
                    {
                        break;
                    }

                    value = (byte)stream.ReadByte();
                    buffer[offset + written] = value;

                    written++;

                    count--;
                }
            }
            else
            {
                // A header of exactly 128 is read and skipped as a no-op.
                if (count <= 128)
                {
                    continue;
                }

                // For headers 129 to 255, (header ^ 255) + 2 equals 257 − header; e.g. 254 repeats
                // the next byte 3 times.
                count ^= 255;
                count += 2;
                value = (byte)stream.ReadByte();
                while (count != 0)
                {
                    if (offset + written >= buffer.Length)
                    {
                        break;
                    }

                    buffer[offset + written] = value;

                    written++;

                    count--;
                }
            }
        }
    }

    /// <summary>
    /// A null input gives null. Each element is copied with MemberwiseClone, so the copies share
    /// their data and extra-data arrays with the originals.
    /// </summary>
    internal static PsdChannelInfo[] CloneAll(PsdChannelInfo[] source)
    {
        if (source == null)
        {
            return null;
        }

        int count = source.Length;
        var array = new PsdChannelInfo[count];
        for (int i = 0; i < count; i++)
        {
            array[i] = source[i].Clone();
        }

        return array;
    }

    internal PsdChannelInfo Clone()
    {
        return (PsdChannelInfo)this.MemberwiseClone();
    }

    /// <summary>
    /// Writes the id, then the total length as 4 bytes for version 1 or 8 bytes for version 2. Any
    /// other version throws after the id has already been written.
    /// </summary>
    internal void WriteChannelInfo(StreamContainer container, int version)
    {
        container.Write(BigEndianConverter.Int16ToBigEndianBytes(this.GetChannelId()));
        if (version != 1)
        {
            if (version != 2)
            {
                throw new PsdImageException("Writing PsdLayerResource with code: " + this.GetChannelId());
            }

            container.Write(BigEndianConverter.Int64ToBigEndianBytes(this.GetTotalLength()));
            return;
        }

        container.Write(BigEndianConverter.Int32ToBigEndianBytes(this.GetTotalLength()));
    }

    /// <summary>
    /// The 2-byte compression code is always written; data bytes follow only when the data is
    /// present and non-empty, and extra data is never written here.
    /// </summary>
    internal void WriteImageData(StreamContainer container)
    {
        container.Write(BigEndianConverter.Int16ToBigEndianBytes((short)this.compression));
        if (this.GetData() == null || this.GetData().Length == 0)
        {
            return;
        }

        container.Write(this.GetData());
    }
}
