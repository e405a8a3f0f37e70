/// <summary>
/// Holds one block of font data that is read lazily from its container. A block is built either
/// straight from a font file or from a start offset, length and stored checksum inside a layout
/// context. Load runs the overridable ReadBody at most once, under a lock. The read methods return
/// the block's bytes with a length and checksum, and the decompressed path pads its output to
/// four-byte alignment. In the lenient locale, running out of input gives empty data or a partly
/// read block instead of an exception.
/// </summary>
internal class DataBlock4
{
    private bool isStreamBacked;

    private bool isModified;

    private FontFile source;

    private LayoutContext container;

    private uint storedChecksum;

    private uint dataStart;

    private uint dataLength;

    /// <summary>
    /// Set after the first load attempt, whether or not it succeeded, and checked both before and
    /// after taking the lock.
    /// </summary>
    internal bool isLoaded;

    /// <summary>
    /// Guards Load so that concurrent callers cannot run ReadBody twice.
    /// </summary>
    private object syncRoot = new object();

    internal DataBlock4(FontFile fontFile, TrueTypeFont font)
    {
        isStreamBacked = true;
        source = fontFile;
        container = new LayoutContext(null, font, fontFile);
    }

    internal DataBlock4(LayoutContext context, uint checksum, uint start, uint length)
    {
        isStreamBacked = false;
        container = context;
        // The font file is taken from the given context rather than passed in.
        source = context.GetOptions();
        storedChecksum = checksum;
        dataStart = start;
        dataLength = length;
    }

    public FontFile GetSource()
    {
        return source;
    }

    internal LayoutContext GetContainer()
    {
        return container;
    }

    internal bool IsStreamBacked()
    {
        return isStreamBacked;
    }

    internal void SetStreamBacked(bool value)
    {
        isStreamBacked = value;
    }

    internal bool IsModified()
    {
        return isModified;
    }

    internal void SetModified(bool value)
    {
        isModified = value;
    }

    public uint GetDataStart()
    {
        return dataStart;
    }

    protected uint GetDataLength()
    {
        return dataLength;
    }

    internal void Load()
    {
        if (isLoaded)
        {
            return;
        }

        lock (syncRoot)
        {
            if (isLoaded)
            {
                return;
            }

            try
            {
                if (!IsStreamBacked())
                {
                    using (var reader = new BigEndianReader5(GetContainer().GetOutput()))
                    {
                        ReadBody(reader);
                    }
                }
                else
                {
                    // Stream-backed blocks get a null reader, so ReadBody overrides must handle
                    // null in that case.
                    ReadBody(null);
                }
            }
            catch (System.IO.EndOfStreamException)
            {
                // Outside the lenient locale the end-of-stream error propagates. In lenient mode
                // the block is simply left partly read.
                if (LocalizationHub.Current().GetLocale() != LocalizationHub.Locale.Lenient)
                {
                    throw;
                }
            }
            finally
            {
                // Because this flag is set in finally, a failed load is not retried on later
                // calls.
                isLoaded = true;
            }
        }
    }

    internal virtual void ReadBody(BigEndianReader5 reader)
    {
    }

    internal virtual bool HasBody()
    {
        return true;
    }

    internal virtual void ReadFields(BigEndianReader5 reader)
    {
    }

    /// <summary>
    /// The base version copies the raw bytes through a sink and pads them. Its checksum is
    /// therefore computed over the padded data instead of being taken from the stored value.
    /// </summary>
    internal virtual void ReadDecompressedData(out byte[] data, out uint length, out uint checksum)
    {
        try
        {
            using (var reader = new BigEndianReader5(GetContainer().GetOutput()))
            {
                reader.Seek(GetDataStart());
                using (var stream = new System.IO.MemoryStream())
                {
                    using (var sink = new ByteSink(stream))
                    {
                        sink.WriteBytes(reader.ReadBytes((int) GetDataLength()));
                        PadAndFinish(sink, stream, out data, out length, out checksum);
                    }
                }
            }
        }
        catch (System.IO.EndOfStreamException)
        {
            // In lenient mode a truncated source yields an empty block, whose checksum works out
            // to 0.
            if (LocalizationHub.Current().GetLocale() == LocalizationHub.Locale.Lenient)
            {
                data = new byte[0];
                length = 0u;
                checksum = ComputeChecksum(data);
            }
            else
            {
                throw;
            }
        }
    }

    internal void ReadData(out byte[] data, out uint length, out uint checksum)
    {
        ReadRawData(out data, out length, out checksum);
    }

    /// <summary>
    /// Returns exactly GetDataLength bytes from the data start, unpadded, together with the
    /// checksum given at construction.
    /// </summary>
    internal virtual void ReadRawData(out byte[] data, out uint length, out uint checksum)
    {
        try
        {
            using (var reader = new BigEndianReader5(GetContainer().GetOutput()))
            {
                reader.Seek(GetDataStart());
                data = reader.ReadBytes((int) GetDataLength());
                length = GetDataLength();
                checksum = storedChecksum;
            }
        }
        catch (System.IO.EndOfStreamException)
        {
            if (LocalizationHub.Current().GetLocale() == LocalizationHub.Locale.Lenient)
            {
                data = new byte[0];
                length = 0u;
                checksum = ComputeChecksum(data);
            }
            else
            {
                throw;
            }
        }
    }

    /// <summary>
    /// The length records the unpadded byte count, and zeros are then written until the position is
    /// a multiple of four. For example, 5 written bytes give length 5 and an 8-byte array.
    /// </summary>
    internal void PadAndFinish(ByteSink sink, System.IO.MemoryStream stream, out byte[] data, out uint length, out uint checksum)
    {
        length = (uint) sink.GetPosition();
        while (sink.GetPosition() % 4L != 0L)
        {
            sink.WriteByte(0);
        }

        data = stream.ToArray();
        stream.Close();
        checksum = ComputeChecksum(data);
    }

    internal virtual void AssignFrom(DataBlock4 other)
    {
    }

    /// <summary>
    /// Sums each of the four byte columns over the whole four-byte words separately and packs the
    /// sums into one value, with column 0 highest. Bytes past the last whole word are ignored. For
    /// bytes 1 to 8 the sums are 6, 8, 10 and 12, giving 0x06080A0C. A column sum above 255 spills
    /// into the next higher byte.
    /// </summary>
    internal static uint ComputeChecksum(byte[] data)
    {
        int wordCount = data.Length / 4;
        int byte0 = 0;
        int byte1 = 0;
        int byte2 = 0;
        int byte3 = 0;
        int position = 0;
        for (int i = 0; i < wordCount; i++)
        {
            byte0 += data[position++] & 255;
            byte1 += data[position++] & 255;
            byte2 += data[position++] & 255;
            byte3 += data[position++] & 255;
        }

        return (uint) (byte3 + (byte2 << 8) + (byte1 << 16) + (byte0 << 24));
    }
}
