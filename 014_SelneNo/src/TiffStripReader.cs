/*
 * Reads the strips of a TIFF image, each strip being a byte range given by the parallel offsets
 * and byteCounts arrays. Seek or SeekChecked picks a strip and opens a StripStream over it.
 * ReadBits then gathers bits, low bits first, from the chunks that stream returns, while GetBuffer
 * and Read hand out whole chunks. The IntervalTable maps item indexes to strips. A seek must come
 * before any read, because stripStream is null until then.
 */
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

internal sealed class TiffStripReader : BitReader3, IBufferSource
{
    private readonly IntervalTable segments;

    private readonly TiffFillOrders fillOrder;

    private readonly ulong[] offsets;

    private readonly ulong[] byteCounts;

    private StripStream stripStream;

    private byte[] buffer;

    private int bufferLength;

    private int currentStrip;
    
    private readonly SelneNo.FileFormats.Tiff.FileManagement.TiffStreamReader reader;

    public TiffStripReader(SelneNo.FileFormats.Tiff.FileManagement.TiffStreamReader stream, TiffOptions options, int totalItemCount, ulong[] offsets, ulong[] byteCounts, int buffersCount)
    {
        reader = stream;
        fillOrder = options.FillOrder;
        this.offsets = offsets;
        this.byteCounts = byteCounts;
        // The table is built from the total item count, the strip count and buffersCount.
        segments = new IntervalTable(totalItemCount, this.offsets.Length, buffersCount);
    }

    public int GetCurrentStrip()
    {
        return currentStrip;
    }

    private void SetCurrentStrip(int a)
    {
        currentStrip = a;
    }

    public long GetStripOffset()
    {
        return (long)offsets[GetCurrentStrip()];
    }

    public long GetStripByteCount()
    {
        return (long)byteCounts[GetCurrentStrip()];
    }

    public SelneNo.FileFormats.Tiff.FileManagement.TiffStreamReader GetStreamReader()
    {
        return reader;
    }

    public int GetNextIndex()
    {
        return GetNextIndex(segments[GetCurrentStrip()]);
    }

    /// <summary>
    /// For a of 0 or less the search starts at segment 0. The start of the following segment is
    /// returned, or the last segment's start when the search is already at the end.
    /// </summary>
    public int GetNextIndex(int a)
    {
        int num = 0;
        if (a > 0)
        {
            num = segments.FindSegment(a);
        }
        num++;
        if (num >= segments.GetCount())
        {
            num--;
        }
        return segments[num];
    }

    public int Seek(int ifdIndex)
    {
        if (ifdIndex > 0)
        {
            SetCurrentStrip(segments.FindSegment(ifdIndex));
        }
        else
        {
            SetCurrentStrip(0);
        }
        ResetStrip();
        return segments[GetCurrentStrip()];
    }

    public int SeekChecked(int index)
    {
        if (index >= 0 && index < offsets.Length)
        {
            SetCurrentStrip(index);
            ResetStrip();
            return segments[GetCurrentStrip()];
        }
        // The message names the bad index and the last valid strip index, offsets.Length - 1.
        throw new TiffImageException("[F12F6000-4D17-4605-B59F-E6705075CA84]" + index + "[AE7B4C2F-E504-40DC-AA9C-9D8562A89FD6]" + (offsets.Length - 1));
    }

    public RecoveryInfo ReadBits(int bits, bool eatBits)
    {
        DecodeStatus status = DecodeStatus.Success;
        DataRecoveryMode recoveryMode = DataRecoveryMode.None;
        string whatsWrong = null;
        int num = 0;
        bool flag = true;
        // Each byte is ORed in above the bits already held, so the first byte fills the low 8 bits
        // of the buffer.
        while (bitCount < bits)
        {
            if (bitOffset >= bufferLength)
            {
                ImageRecord record = stripStream.dbvu();
                status = record.header;
                recoveryMode = record.recoveryMode;
                if (record.header != DecodeStatus.Success)
                {
                    // At end of data with bits pending, the read succeeds with whatever bits are
                    // held, as if the requested count were available.
                    if (record.header == DecodeStatus.EndOfData && bitCount != 0)
                    {
                        bitCount = bits;
                        num = (int)bitBuffer;
                        status = DecodeStatus.Success;
                    }
                    whatsWrong = record.path;
                    flag = false;
                    break;
                }
                buffer = record.data;
                bufferLength = record.length;
                bitOffset = 0;
                if (fillOrder == TiffFillOrders.Msb2Lsb)
                {
                    TiffFrameCodec.ReverseBits(buffer, 0, bufferLength);
                }
            }
            bitBuffer |= (uint)(buffer[bitOffset++] << bitCount);
            bitCount += 8;
        }
        if (flag)
        {
            num = (int)bitBuffer;
            // eatBits only masks the result to the requested width, so 3 bits give a mask of 7;
            // bitCount and bitBuffer are left as they are.
            if (eatBits)
			{
				num &= (1 << bits) - 1;
			}
        }
        return new RecoveryInfo
        {
            Message = whatsWrong,
            Position = num,
            Owner = status,
            RecoveryMode = recoveryMode
        };
    }
    
    public ImageRecord GetBuffer()
    {
        return GetBuffer(null, -1, -1);
    }
    
    public ImageRecord Read(byte[] a, int b, int c)
    {
        return GetBuffer(a, b, c);
    }

    private ImageRecord GetBuffer(byte[] a, int b, int c)
    {
        // A null array asks the strip stream for its next chunk; otherwise the array and both
        // numbers are passed on to dbvu.
        ImageRecord tiffCompressionResult = ((a == null) ? stripStream.dbvu() : stripStream.dbvu(a, b, c));
        if (tiffCompressionResult.header == DecodeStatus.Success)
        {
            buffer = tiffCompressionResult.data;
            bufferLength = tiffCompressionResult.length;
            if (fillOrder == TiffFillOrders.Lsb2Msb)
            {
                TiffFrameCodec.ReverseBits(tiffCompressionResult.data, 0, tiffCompressionResult.length);
            }
        }
        else
        {
            // On any status other than Success the held chunk is dropped.
            buffer = null;
            bufferLength = 0;
        }
        return tiffCompressionResult;
    }

    /// <summary>
    /// Each seek starts a new StripStream from the strip's offset and byte count and empties the
    /// held chunk.
    /// </summary>
    private void ResetStrip()
    {
        long num = (long)offsets[GetCurrentStrip()];
        long byteSize = (long)byteCounts[GetCurrentStrip()];
        stripStream = new StripStream(GetStreamReader(), num, byteSize);
        Reset();
        buffer = null;
        bufferLength = 0;
    }
}
