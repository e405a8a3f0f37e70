/*
 * Holds one PSD channel's id, compression method and data, and writes its header and data to a
 * container in big-endian form. The field named data backs Get/SetCompressedData, while
 * compressedData backs Get/SetSecondaryData. GetLength matches what WriteData writes: two bytes
 * for the compression code plus the data bytes. ReadRle unpacks run-length encoded bytes into a
 * buffer. Normalize returns shallow copies that share the byte arrays with the originals.
 */
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Psd;

[Configuration(FormatKind.Fields)]
[Label]
internal sealed class PsdChannelData
{
    [Serialized]
    private CompressionMethod compressionMethod;

    [Serialized]
    private short id;

    [Serialized]
    private byte[] data;

    [Serialized]
    private byte[] compressedData;

    [Serialized]
    private int length;
    
    [DefaultConstructor]
    public PsdChannelData()
    {
    }

    /// <summary>
    /// The compression method of Channel Image Data.
    /// </summary>
    /// <returns>
    /// The compression method.
    /// </returns>
    public CompressionMethod GetCompression()
    {
        return this.compressionMethod;
    }

    public void SetCompression(CompressionMethod value)
    {
        this.compressionMethod = value;
    }

    /// <summary>
    /// The channel ID.
    /// </summary>
    /// <returns>
    /// The channel Id.
    /// </returns>
    public short GetChannelId()
    {
        return this.id;
    }

    public void SetChannelId(short value)
    {
        this.id = value;
    }

    /// <summary>
    /// Once data is set, the result is 2 plus its length; for example, 100 bytes give 102, and any
    /// value passed to SetLength is ignored. When data is null, the stored length is returned,
    /// which is 0 if SetLength was never called.
    /// </summary>
    public int GetLength()
    {
        var totalLength = 2;

        if (this.GetCompressedData() != null)
        {
            totalLength += this.GetCompressedData().Length;
        }

        if (this.data != null)
        {
            return totalLength;
        }

        return this.length;
    }

    internal void SetLength(int value)
    {
        this.length = value;
    }

    internal byte[] GetCompressedData()
    {
        return this.data;
    }

    internal void SetCompressedData(byte[] value)
    {
        this.data = value;
    }

    internal byte[] GetSecondaryData()
    {
        return this.compressedData;
    }

    internal void SetSecondaryData(byte[] value)
    {
        this.compressedData = value;
    }

    /// <summary>
    /// Decodes runs by their header byte. A header below 128 copies header + 1 literal bytes, a
    /// header above 128 repeats the next byte 257 − header times, and 128 reads nothing further.
    /// Decoding stops when compressedDataLength bytes have been written or the destination is full.
    /// </summary>
    internal static void ReadRle(Stream stream, byte[] destination, int destinationOffset, int compressedDataLength)
    {
        var length = 0;

        while (length < compressedDataLength && destinationOffset + length < destination.Length)
        {
            var header = (byte)stream.ReadByte();
            int headerByteValue = header;

            if (headerByteValue < 128)
            {
                ++headerByteValue;

                // Bounds are checked before each byte, so a run that crosses the end of the
                // destination is cut short and its remaining literal bytes stay unread in the
                // stream.
                while (headerByteValue != 0 && destinationOffset + length < destination.Length)
                {
                    header = (byte)stream.ReadByte();
                    destination[destinationOffset + length] = header;

                    ++length;
                    --headerByteValue;
                }
            }
            else if (headerByteValue > 128)
            {
                // For header 0xFE: 0xFE ^ 0xFF = 1, plus 2 gives a run of 3. For 0x81 the run is
                // 128.
                headerByteValue ^= 0xff;
                headerByteValue += 2;

                header = (byte)stream.ReadByte();

                while (headerByteValue != 0 && destinationOffset + length < destination.Length)
                {
                    destination[destinationOffset + length] = header;

                    ++length;
                    --headerByteValue;
                }
            }
        }
    }

    /// <summary>
    /// A null array gives null, while a null element throws NullReferenceException.
    /// </summary>
    internal static PsdChannelData[] Normalize(PsdChannelData[] channels)
    {
        if (channels == null)
        {
            return null;
        }

        var length = channels.Length;
        var resultChannels = new PsdChannelData[length];
        
        for (var i = 0; i < length; i++)
        {
            resultChannels[i] = channels[i].Normalize();
        }

        return resultChannels;
    }

    internal PsdChannelData Normalize()
    {
        // MemberwiseClone copies fields shallowly, so the clone shares the data and compressedData
        // arrays with the original.
        return (PsdChannelData)this.MemberwiseClone();
    }

    /// <summary>
    /// Writes the id as 2 bytes, then GetLength as 4 bytes when the argument is 1 or as 8 bytes
    /// when it is 2. The argument picks the width of the length field and is separate from the
    /// channel's stored compression. Any other value throws after the id has already been written.
    /// </summary>
    internal void WriteHeader(StreamContainer container, int compressionMethod)
    {
        container.Write(BigEndianConverter.GetBytesBigEndianInt16(this.GetChannelId()));

        if (compressionMethod == 1)
        {
            container.Write(BigEndianConverter.GetBytesBigEndianInt32(GetLength()));
        }
        else if (compressionMethod == 2)
        {
            container.Write(BigEndianConverter.GetBytesBigEndianInt64(GetLength()));
        }
        else
        {
            throw new PsdImageException("Unknown compression method");
        }
    }

    internal void WriteData(StreamContainer container)
    {
        container.Write(BigEndianConverter.GetBytesBigEndianInt16((short)this.GetCompression()));

        // With a null or empty array, only the 2-byte compression code is written.
        if (this.GetCompressedData() != null && this.GetCompressedData().Length > 0)
        {
            container.Write(this.GetCompressedData());
        }
    }
}
