/*
 * Represents a block of data loaded on demand, either directly, where OnLoad receives no reader,
 * or from a range given by offset and length in a source stream, with a stored checksum.
 * EnsureLoaded runs the overridable OnLoad hook at most once per instance under a lock; ReadData
 * copies the range, pads it to a multiple of 4 bytes and recomputes the checksum, while
 * ReadRawData returns the unpadded bytes with the stored checksum. On an early end of stream, the
 * error mode from GlyphNameRegistry decides between rethrowing and returning empty data.
 */
using System.IO;
using Aspose.PSD;
internal class LazyBlock
{
    private bool isDirect;

    private bool isValidated;

    private ProcessingContext context;

    private CodestreamSource source;

    private uint checksum;

    private uint offset;

    private uint length;

    internal bool isLoaded;

    private object syncRoot = new object();

    internal LazyBlock(ProcessingContext context, FontFile fontFile)
    {
        // Direct blocks have no stream range, so offset, length and checksum stay zero.
        isDirect = true;
        this.context = context;
        source = new CodestreamSource(null, fontFile, context);
    }

    internal LazyBlock(CodestreamSource source, uint checksum, uint offset, uint length)
    {
        isDirect = false;
        this.source = source;
        // The context comes from the source instead of being passed in.
        context = source.GetContext();
        this.checksum = checksum;
        this.offset = offset;
        this.length = length;
    }

    public ProcessingContext GetHeader()
    {
        return context;
    }

    internal CodestreamSource GetSource()
    {
        return source;
    }

    internal bool IsDirect()
    {
        return isDirect;
    }

    internal void SetDirect(bool setter_value)
    {
        isDirect = setter_value;
    }

    internal bool IsValidated()
    {
        return isValidated;
    }

    internal void SetValidated(bool setter_value)
    {
        isValidated = setter_value;
    }

    public uint GetOffset()
    {
        return offset;
    }

    protected uint GetLength()
    {
        return length;
    }

    internal void EnsureLoaded()
    {
        // Fast path without the lock; the flag is checked again inside the lock so two threads
        // cannot both run OnLoad.
        if (isLoaded)
        {
            return;
        }
        lock (syncRoot)
        {
            if (!isLoaded)
            {
                try
                {
                    if (!IsDirect())
                    {
                        // No SetPosition call is made here, unlike ReadData, so the reader starts
                        // wherever OpenStream leaves it.
                        using (BigEndianReader2 reader = new BigEndianReader2(GetSource().OpenStream()))
                        {
                            OnLoad(reader);
                        }
                    }
                    else
                    {
                        OnLoad(null);
                    }
                }
                catch (EndOfStreamException)
                {
                    // An early end of stream is swallowed only in Ignore mode; the block then
                    // counts as loaded with whatever OnLoad managed to read.
                    if (GlyphNameRegistry.GetInstance().GetErrorMode() != GlyphNameRegistry.ErrorMode.Ignore)
                    {
                        throw;
                    }
                }
                finally
                {
                    // Set even when loading throws, so a failed load is not retried and later
                    // calls return at once.
                    isLoaded = true;
                }
            }
        }
    }

    internal virtual void OnLoad(BigEndianReader2 reader)
    {
    }

    internal virtual bool CanLoad()
    {
        return true;
    }

    internal virtual void OnSave(BigEndianReader2 reader)
    {
    }

    internal virtual void ReadData(out byte[] data, out uint dataLength, out uint dataChecksum)
    {
        try
        {
            using (BigEndianReader2 reader = new BigEndianReader2(GetSource().OpenStream()))
            {
                // The copy covers exactly length bytes starting at offset.
                reader.SetPosition((long)GetOffset());
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (BigEndianWriter writer = new BigEndianWriter(memoryStream))
                    {
                        writer.Write(reader.ReadBytes((int)GetLength()));
                        PadAndFinish(writer, memoryStream, out data, out dataLength, out dataChecksum);
                    }
                }
            }
        }
        catch (EndOfStreamException)
        {
            if (GlyphNameRegistry.GetInstance().GetErrorMode() == GlyphNameRegistry.ErrorMode.Ignore)
            {
                // In Ignore mode the block reads as empty, with the checksum computed over the
                // empty array.
                data = new byte[0];
                dataLength = 0u;
                dataChecksum = ComputeChecksum(data);
            }
            else
            {
                throw;
            }
        }
    }

    internal void ReadRaw(out byte[] data, out uint dataLength, out uint dataChecksum)
    {
        ReadRawData(out data, out dataLength, out dataChecksum);
    }

    internal virtual void ReadRawData(out byte[] data, out uint dataLength, out uint dataChecksum)
    {
        try
        {
            using (BigEndianReader2 reader = new BigEndianReader2(GetSource().OpenStream()))
            {
                reader.SetPosition((long)GetOffset());
                // Unlike ReadData, the bytes are not padded and the checksum is the stored one,
                // not recomputed.
                data = reader.ReadBytes((int)GetLength());
                dataLength = GetLength();
                dataChecksum = checksum;
            }
        }
        catch (EndOfStreamException)
        {
            if (GlyphNameRegistry.GetInstance().GetErrorMode() == GlyphNameRegistry.ErrorMode.Ignore)
            {
                data = new byte[0];
                dataLength = 0u;
                dataChecksum = ComputeChecksum(data);
            }
            else
            {
                throw;
            }
        }
    }

    internal void PadAndFinish(BigEndianWriter writer, MemoryStream stream, out byte[] data, out uint dataLength, out uint dataChecksum)
    {
        // The length is taken before padding, so 10 written bytes give dataLength 10 but a 12-byte
        // data array.
        dataLength = (uint)writer.GetPosition();
        while (writer.GetPosition() % 4L != 0L)
        {
            writer.Write((byte)0);
        }
        data = stream.ToArray();
        stream.Close();
        dataChecksum = ComputeChecksum(data);
    }

    internal virtual void OnLoadFrom(LazyBlock other)
    {
    }

    internal static uint ComputeChecksum(byte[] data)
    {
        // Only whole 4-byte groups are summed; trailing bytes beyond a multiple of 4 are ignored.
        // Summing each byte position separately and shifting equals adding the data as big-endian
        // 32-bit words, wrapping at 2^32: bytes 1 to 8 give 0x01020304 + 0x05060708 = 0x06080A0C.
        int count = data.Length / 4;
        int byte3Sum = 0;
        int byte2Sum = 0;
        int byte1Sum = 0;
        int byte0Sum = 0;
        int index = 0;
        for (int i = 0; i < count; i++)
        {
            byte0Sum += (data[index++] & 0xFF);
            byte1Sum += (data[index++] & 0xFF);
            byte2Sum += (data[index++] & 0xFF);
            byte3Sum += (data[index++] & 0xFF);
        }
        return (uint)(byte3Sum + (byte2Sum << 8) + (byte1Sum << 16) + (byte0Sum << 24));
    }
}
