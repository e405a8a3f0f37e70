/// <summary>
/// Gives bit-level access to data split into segments, each starting at a byte offset and possibly
/// compressed for one of two decoders. TrySetPosition finds the segment that holds a byte and
/// decodes it through ReadSegment, which also mirrors each byte's bit order. It keeps that segment
/// cached until a byte outside it is requested. GetCompressedData and GetRawData instead join all
/// segments into one array, decoded or as stored.
/// </summary>
internal sealed class SegmentBitReader : IPositionable
{
    private readonly System.Collections.Generic.List<PayloadHolder6> segments;
    /// <summary>
    /// offsets[i] is the starting byte of segments[i]; FindSegment depends on the two lists staying
    /// in step.
    /// </summary>
    private readonly System.Collections.Generic.List<int> offsets;
    private readonly int bufferSize;
    private readonly bool isCompressed;
    private readonly bool useAlternateCodec;
    private PayloadHolder6 currentSegment;
    private byte[] currentData;
    /// <summary>
    /// Until the first lookup, currentIndex is -1. The cache test reads offsets[currentIndex] only
    /// after currentSegment is set.
    /// </summary>
    private int currentIndex = -1;
    private long position;

    public SegmentBitReader(System.Collections.Generic.List<PayloadHolder6> segments, int bufferSize, bool isCompressed, bool useAlternateCodec)
    {
        this.segments = segments;
        this.bufferSize = bufferSize;
        this.isCompressed = isCompressed;
        this.useAlternateCodec = useAlternateCodec;
        offsets = new System.Collections.Generic.List<int>();
        foreach (PayloadHolder6 segment in segments)
        {
            offsets.Add(segment.GetContext().GetOffset());
        }
        {
            // Needs at least one segment, because an empty list makes this index throw. The last
            // segment is decoded here only to learn its length, so position becomes the byte just
            // past the data.
            PayloadHolder6 last = segments[segments.Count - 1];
            position = last.GetContext().GetOffset() + ReadSegment(last).Length;
        }
    }

    /// <summary>
    /// Joins all segments in order. When isCompressed is set and a segment's two sizes differ, that
    /// segment is decoded with the codec chosen by useAlternateCodec. Unlike ReadSegment, this
    /// method does not reverse bits.
    /// </summary>
    public byte[] GetCompressedData()
    {
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        // One buffer serves all segments; each result is copied into the stream before the next
        // decode overwrites it.
        byte[] buffer = new byte[bufferSize];
        foreach (PayloadHolder6 segment in segments)
        {
            if (isCompressed && segment.GetContext().GetUncompressedSize() != segment.GetContext().GetCompressedSize())
            {
                if (useAlternateCodec)
                {
                    LzDecompressor2 decompressor = new LzDecompressor2(segment.GetPayload(), buffer);
                    decompressor.TryDecompress();
                    stream.Write(buffer, 0, decompressor.GetOutputPosition());
                }
                else
                {
                    LzDecompressor decompressor2 = new LzDecompressor(segment.GetPayload(), buffer);
                    decompressor2.Decompress();
                    stream.Write(buffer, 0, decompressor2.GetOutputLength());
                }
            }
            else
            {
                stream.Write(segment.GetPayload(), 0, segment.GetPayload().Length);
            }
        }
        return stream.ToArray();
    }

    /// <summary>
    /// Joins the stored payloads in order, with no decoding and no bit reversal.
    /// </summary>
    public byte[] GetRawData()
    {
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        foreach (PayloadHolder6 segment in segments)
        {
            stream.Write(segment.GetPayload(), 0, segment.GetPayload().Length);
        }
        return stream.ToArray();
    }

    public long GetPosition()
    {
        return position;
    }

    public System.Collections.Generic.List<PayloadHolder6> GetSegments()
    {
        return segments;
    }

    /// <summary>
    /// Returns whether one bit is set and does not move position; bit position 19 splits into byte
    /// 2, bit 3.
    /// </summary>
    public bool TrySetPosition(long bitPosition)
    {
        int byteIndex = (int)(bitPosition / 8L);
        int bitIndex = (int)(bitPosition % 8L);
        // The cached segment is reused while the byte lies in [offsets[currentIndex],
        // offsets[currentIndex] + currentData.Length).
        if (currentSegment == null || offsets[currentIndex] > byteIndex || offsets[currentIndex] + currentData.Length <= byteIndex)
        {
            PayloadHolder6 segment = FindSegment(byteIndex);
            byte[] data = ReadSegment(segment);
            currentData = data;
            currentSegment = segment;
        }
        // FindSegment has already updated currentIndex. After reversal, bit 0 here is the top bit
        // of the stored byte.
        return IsBitSet(currentData[byteIndex - offsets[currentIndex]], bitIndex);
    }

    /// <summary>
    /// The alternate codec runs only when the uncompressed size exceeds the compressed one. The
    /// standard codec runs for every segment when isCompressed is set and the alternate codec is
    /// not selected. Anything else is copied as stored.
    /// </summary>
    private byte[] ReadSegment(PayloadHolder6 segment)
    {
        System.IO.MemoryStream ms = new System.IO.MemoryStream();
        byte[] buffer = new byte[bufferSize];
        byte[] data;
        if (useAlternateCodec && segment.GetContext().GetUncompressedSize() > segment.GetContext().GetCompressedSize())
        {
            LzDecompressor2 decompressor = new LzDecompressor2(segment.GetPayload(), buffer);
            decompressor.TryDecompress();
            ms.Write(buffer, 0, decompressor.GetOutputPosition());
        }
        else if (isCompressed && !useAlternateCodec)
        {
            LzDecompressor decompressor2 = new LzDecompressor(segment.GetPayload(), buffer);
            decompressor2.Decompress();
            ms.Write(buffer, 0, decompressor2.GetOutputLength());
        }
        else
        {
            ms.Write(segment.GetPayload(), 0, segment.GetPayload().Length);
        }
        data = ms.ToArray();
        for (int i = 0; i < data.Length; i++)
        {
            data[i] = ReverseBits(data[i]);
        }
        return data;
    }

    /// <summary>
    /// Mirrors the eight bits: 6 (00000110) becomes 96 (01100000).
    /// </summary>
    private static byte ReverseBits(byte value)
    {
        int num = (int)value;
        num = ((num >> 7 & 1) | ((num >> 6 & 1) << 1) | ((num >> 5 & 1) << 2) | ((num >> 4 & 1) << 3) | ((num >> 3 & 1) << 4) | ((num >> 2 & 1) << 5) | ((num >> 1 & 1) << 6) | ((num & 1) << 7));
        return (byte)num;
    }

    private static bool IsBitSet(byte value, int bit)
    {
        return (value & (1 << bit)) != 0;
    }

    /// <summary>
    /// Sets currentIndex as a side effect. With offsets 0, 100, 250, byte 120 stops at 250 and
    /// picks index 1.
    /// </summary>
    private PayloadHolder6 FindSegment(int byteIndex)
    {
        for (int i = 0; i < offsets.Count; i++)
        {
            if (offsets[i] > byteIndex)
            {
                currentIndex = i - 1;
                return segments[i - 1];
            }
        }
        // If the byte lies past every offset, the last segment is chosen when there are several,
        // and the first otherwise; byte 300 above gives index 2.
        if (segments.Count > 1 && byteIndex > offsets[segments.Count - 2])
        {
            currentIndex = segments.Count - 1;
        }
        else
        {
            currentIndex = 0;
        }
        return segments[currentIndex];
    }
}
