/*
 * Holds one resource's stream context and offsets, and produces its bytes, a start value and a
 * length or checksum. A resource built from an ElementContext is new and has nothing to read. One
 * built from an ElementFactory4 carries a stored length, an offset and a chunk size, and reads its
 * bytes from the stream that the factory creates. Load runs ReadBody once under a lock, and the
 * Serialize methods copy the chunk at the offset; a stream that ends early is tolerated only while
 * TableRegistry is in mode jjs.
 */
using System.IO;

internal class ResourceSerializer
{
    private object syncRoot = new object();

    private bool isNew;

    private bool isDirty;

    private ElementContext source;

    private ElementFactory4 context;

    /// <summary>
    /// Returned unchanged as the length output of SerializeCore.
    /// </summary>
    private uint storedLength;

    /// <summary>
    /// Despite its name, this is used as the seek offset into the stream.
    /// </summary>
    private uint byteCount;

    /// <summary>
    /// The number of bytes read at that offset.
    /// </summary>
    private uint chunkSize;

    /// <summary>
    /// Set in Load's finally block, so a failed or partial read is never retried.
    /// </summary>
    internal bool IsCompleted;

    internal ResourceSerializer(ElementContext elementContext, FontFile5 bitsPerSampleField)
    {
        isNew = true;
        source = elementContext;
        context = new ElementFactory4(null, bitsPerSampleField, elementContext);
    }

    internal ResourceSerializer(ElementFactory4 stripOffsetsField, uint bitsPerSample, uint samplesPerPixel, uint byteCounts)
    {
        isNew = false;
        context = stripOffsetsField;
        source = stripOffsetsField.GetKey();
        storedLength = bitsPerSample;
        byteCount = samplesPerPixel;
        chunkSize = byteCounts;
    }

    public ElementContext GetSource()
    {
        return source;
    }

    internal ElementFactory4 GetContext()
    {
        return context;
    }

    internal bool IsNew()
    {
        return isNew;
    }

    internal void SetNew(bool value)
    {
        isNew = value;
    }

    internal bool IsDirty()
    {
        return isDirty;
    }

    internal void SetDirty(bool value)
    {
        isDirty = value;
    }

    private uint GetStoredLength()
    {
        return storedLength;
    }

    public uint GetByteCount()
    {
        return byteCount;
    }

    protected uint GetChunkSize()
    {
        return chunkSize;
    }

    internal void Load()
    {
        // Unlocked fast path; the flag is checked again under the lock so that two threads cannot
        // both run ReadBody.
        if (IsCompleted)
        {
            return;
        }
        object obj = syncRoot;
        bool locked = false;
        try
        {
            System.Threading.Monitor.Enter(obj, ref locked);
            if (!IsCompleted)
            {
                try
                {
                    if (!IsNew())
                    {
                        // Existing resources read their body from a fresh stream, while new ones
                        // get a null reader, so ReadBody overrides must handle null.
                        using (BinaryStreamReader byteStreamDataBinder = new BinaryStreamReader(GetContext().Create()))
                        {
                            ReadBody(byteStreamDataBinder);
                        }
                    }
                    else
                    {
                        ReadBody(null);
                    }
                }
                catch (EndOfStreamException)
                {
                    // In mode jjs a truncated stream leaves the body partly read instead of
                    // failing, and IsCompleted is still set.
                    if (TableRegistry.GetInstance().GetState() != TableRegistry.TableMode.jjs)
                    {
                        throw;
                    }
                }
                finally
                {
                    IsCompleted = true;
                }
            }
        }
        finally
        {
            if (locked)
            {
                System.Threading.Monitor.Exit(obj);
            }
        }
    }

    internal virtual void ReadBody(BinaryStreamReader reader)
    {
    }

    internal virtual bool CanLoad()
    {
        return true;
    }

    internal virtual void WriteBody(BinaryStreamReader reader)
    {
    }

    internal virtual void SerializeAndChecksum(out byte[] rawData, out uint start, out uint length)
    {
        try
        {
            using (BinaryStreamReader byteStreamDataBinder = new BinaryStreamReader(GetContext().Create()))
            {
                // Copies chunkSize bytes from offset byteCount and pads them. For example, a
                // 6-byte chunk gets two zero bytes: start is 6 and the array is 8 bytes long.
                byteStreamDataBinder.Seek(GetByteCount());
                using (var memoryStream = new MemoryStream())
                {
                    using (var tiffDataWriter = new BinaryStreamWriter2(memoryStream))
                    {
                        tiffDataWriter.WriteBytes(byteStreamDataBinder.ReadBytes((int)GetChunkSize()));
                        PadAndFinish(tiffDataWriter, memoryStream, out rawData, out start, out length);
                    }
                }
            }
        }
        catch (EndOfStreamException)
        {
            if (TableRegistry.GetInstance().GetState() != TableRegistry.TableMode.jjs)
            {
                throw;
            }
            // On a tolerated short read the output is empty, with start 0 and the checksum of no
            // bytes, which is 0.
            rawData = new byte[0];
            start = 0;
            length = ComputeChecksum(rawData);
        }
    }

    internal void Serialize(out byte[] rawData, out uint start, out uint length)
    {
        SerializeCore(out rawData, out start, out length);
    }

    internal virtual void SerializeCore(out byte[] rawData, out uint start, out uint length)
    {
        try
        {
            using (BinaryStreamReader byteStreamDataBinder = new BinaryStreamReader(GetContext().Create()))
            {
                byteStreamDataBinder.Seek(GetByteCount());
                rawData = byteStreamDataBinder.ReadBytes((int)GetChunkSize());
                // Unlike SerializeAndChecksum, this returns the chunk unpadded, uses the chunk
                // size as start and returns the stored length instead of a checksum.
                start = GetChunkSize();
                length = storedLength;
            }
        }
        catch (EndOfStreamException)
        {
            if (TableRegistry.GetInstance().GetState() != TableRegistry.TableMode.jjs)
            {
                throw;
            }
            rawData = new byte[0];
            start = 0;
            length = ComputeChecksum(rawData);
        }
    }

    internal void PadAndFinish(BinaryStreamWriter2 tiffDataWriter, MemoryStream memoryStream, out byte[] bufferNewOffsetArray, out uint newOffset, out uint nextOffsetOfOffset)
    {
        // The unpadded size is recorded before zeros are appended to bring the position to a
        // multiple of 4.
        newOffset = (uint)tiffDataWriter.GetPosition();
        while (tiffDataWriter.GetPosition() % 4 != 0)
        {
            tiffDataWriter.WriteSingleByte(0);
        }

        bufferNewOffsetArray = memoryStream.ToArray();
        memoryStream.Close();
        nextOffsetOfOffset = ComputeChecksum(bufferNewOffsetArray);
    }

    internal virtual void CopyFrom(ResourceSerializer other)
    {
    }

    internal static uint ComputeChecksum(byte[] data)
    {
        // Sums the bytes in four columns by their position within each 4-byte group, then packs
        // the column sums as a big-endian word; trailing bytes beyond a multiple of 4 are ignored.
        // For example, {1,2,3,4,5,6,7,8} gives column sums 6, 8, 10 and 12, which pack to
        // 0x06080A0C. A column sum above 255 carries into the next higher byte.
        var total = data.Length / 4;
        var inum = 0;
        var zahyo1 = 0;
        var zahyo2 = 0;
        var zahyo3 = 0;

        var jj = 0;
        for (var ii = 0; ii < total; ii++)
        {
            zahyo3 += (data[jj++]) & 0xff;
            zahyo2 += (data[jj++]) & 0xff;
            zahyo1 += (data[jj++]) & 0xff;
            inum += (data[jj++]) & 0xff;
        }

        return (uint)(inum + (zahyo1 << 8) + (zahyo2 << 16) + (zahyo3 << 24));
    }
}
