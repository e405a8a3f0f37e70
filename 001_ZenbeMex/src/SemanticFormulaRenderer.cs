/*
 * Four independent internal helpers share this file. ImageUtilities sniffs in-memory image bytes
 * against format signatures, falling back to a full decode, and renders a small circle marker to
 * PNG. SipHash24 computes a keyed 64-bit hash over streamed bytes; Attach sets the key and resets,
 * any mix of WriteByte and WriteBytes feeds data, and FinalizeHash or ReadBytes yields the result
 * and resets again for reuse. LineBreakLayout places cache items into a PageFlow, rebuilding the
 * whole flow at a larger scale whenever an item fits neither the current page nor a new one.
 * InsertionState is a mutable holder of paragraph, node and flag values, all starting null or
 * false.
 */
using System;
using System.Drawing;
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Rendering;
using ZenbeMex.Saving;

internal sealed class InsertionState
{
    private Paragraph m_startParagraph;
    private Paragraph m_endParagraph;
    private CompositeNode m_container;
    private Node m_startNode;
    private Node m_endNode;
    private bool m_isFlagged;

    public InsertionState() { }

    public Paragraph GetStartParagraph()
    {
        return m_startParagraph;
    }

    public void SetStartParagraph(Paragraph value)
    {
        m_startParagraph = value;
    }

    public Paragraph GetEndParagraph()
    {
        return m_endParagraph;
    }

    public void SetEndParagraph(Paragraph value)
    {
        m_endParagraph = value;
    }

    public CompositeNode GetContainer()
    {
        return m_container;
    }

    public void SetContainer(CompositeNode value)
    {
        m_container = value;
    }

    public Node GetStartNode()
    {
        return m_startNode;
    }

    public void SetStartNode(Node value)
    {
        m_startNode = value;
    }

    public Node GetEndNode()
    {
        return m_endNode;
    }

    public void SetEndNode(Node value)
    {
        m_endNode = value;
    }

    public bool GetIsFlagged()
    {
        return m_isFlagged;
    }

    public void SetIsFlagged(bool value)
    {
        m_isFlagged = value;
    }
}

internal static class ImageUtilities
{
    /// <summary>
    /// Checks run cheapest first: JPEG, PNG, GIF and SVG signatures, then a full decode of the
    /// whole buffer, then a signature at offset 512; each probe rewinds Position to 0 itself, so
    /// the order of checks does not matter for correctness.
    /// </summary>
    internal static bool IsRecognizedImage(MemoryStream stream)
    {
        if (stream == null) return false;

        if (IsJpeg(stream)) return true;

        if (IsPng(stream)) return true;

        if (IsGif(stream)) return true;

        if (IsSvg(stream)) return true;

        try
        {
            byte[] arr = stream.ToArray();
            return ImageUtilities.CanDecode(arr) || ImageCodecHelper.HasSignatureAtOffset512(arr);
        }
        catch (EndOfStreamException)
        {
            return false;
        }
    }

    internal static bool IsKnownFormat(MemoryStream stream)
    {
        if (stream == null) return false;
        return IsJpeg(stream) || IsPng(stream) || IsGif(stream) || IsIcon(stream) || IsBmp(stream);
    }

    internal static bool CanDecode(byte[] imageBytes)
    {
        // A decode attempt counts as success only when NormalizeImage returns a non-null array.
        return Decompress(imageBytes) != null;
    }

    /// <summary>
    /// Returns null instead of propagating ProcessingException7, so callers can treat undecodable
    /// data as a plain false.
    /// </summary>
    internal static byte[] Decompress(byte[] imageBytes)
    {
        try
        {
            return ImageHolder.NormalizeImage(imageBytes);
        }
        catch (ProcessingException7)
        {
            return null;
        }
    }

    /// <summary>
    /// Null or empty input is rejected before any stream is made; otherwise the bytes are wrapped
    /// and the stream is disposed even if a probe throws.
    /// </summary>
    internal static bool IsRecognizedBytes(byte[] imageBytes)
    {
        if (imageBytes == null || imageBytes.Length == 0) return false;
        MemoryStream stream = new MemoryStream(imageBytes);
        try
        {
            return ImageUtilities.IsRecognizedImage(stream);
        }
        finally
        {
            stream.Dispose();
        }
    }

    /// <summary>
    /// The group is 9 by 9 points with a 10 by 10 coordinate space, so the 10 by 10 ellipse fills
    /// it; when isSquareImage is set, a black 5 by 5 ellipse at 2.5,2.5 is added, spanning 2.5 to
    /// 7.5 and centred on 5,5.
    /// </summary>
    internal static byte[] RenderCirclePng(Document doc, bool isSquareImage)
    {
        GroupShape groupShape = new GroupShape(doc);

        groupShape.SetSize(9d, 9d);
        groupShape.CoordSize = new Size(10, 10);
        Shape circleShape = new Shape(doc, ShapeType.Ellipse);
        circleShape.Width = 10;
        circleShape.Height = 10;
        groupShape.AppendChild(circleShape);

        if (isSquareImage)
        {
            Shape firstShape = new Shape(doc, ShapeType.Ellipse);
            firstShape.Width = 5;
            firstShape.Height = 5;
            firstShape.Left = 2.5;
            firstShape.Top = 2.5;
            firstShape.FillColor = Color.Black;
            firstShape.Filled = true;
            groupShape.AppendChild(firstShape);
        }

        ShapeRenderer renderer = groupShape.GetShapeRenderer();

        MemoryStream MathPreviewStream = new MemoryStream();
        renderer.Save(MathPreviewStream, new ImageSaveOptions(SaveFormat.Png));
        return StreamUtil.ReadAllBytes(MathPreviewStream);
    }

    /// <summary>
    /// Each private probe turns an EndOfStreamException from a too-short stream into false rather
    /// than letting it escape.
    /// </summary>
    private static bool IsGif(MemoryStream stream)
    {
        try
        {
            stream.Position = 0;
            if (ImageCodecHelper.HasGifSignature(stream))
                return true;
        }
        catch (EndOfStreamException)
        {
        }
        return false;
    }

    private static bool IsPng(MemoryStream stream)
    {
        try
        {
            stream.Position = 0;
            if (ImageCodecHelper.HasPngSignature(stream))
                return true;
        }
        catch (EndOfStreamException)
        {
        }
        return false;
    }

    private static bool IsJpeg(MemoryStream stream)
    {
        try
        {
            stream.Position = 0;
            if (ImageCodecHelper.HasJpegStartMarker(stream))
                return true;
        }
        catch (EndOfStreamException)
        {
        }
        return false;
    }

    private static bool IsBmp(MemoryStream stream)
    {
        try
        {
            stream.Position = 0;
            return ImageCodecHelper.HasBmpHeader(stream);
        }
        catch (EndOfStreamException)
        {
            return false;
        }
    }

    private static bool IsIcon(MemoryStream stream)
    {
        try
        {
            stream.Position = 0;
            return ImageCodecHelper.HasIconHeader(stream);
        }
        catch (EndOfStreamException)
        {
            return false;
        }
    }

    private static bool IsSvg(MemoryStream stream)
    {
        try
        {
            stream.Position = 0;
            return ImageCodecHelper.IsSvgStream(stream);
        }
        catch (EndOfStreamException)
        {
            return false;
        }
    }
}

internal sealed class SipHash24 : ITextStream
{
    protected readonly int compressionRounds;
    protected readonly int finalizationRounds;

    protected long keyLow, keyHigh;
    protected long state0, state1, state2, state3;
    protected long currentWord;
    protected int pendingBytes, blockCount;

    /// <summary>
    /// Two compression rounds per block and four finalization rounds, the SipHash-2-4 parameters.
    /// </summary>
    public SipHash24() : this(2, 4)
    {
    }

    public SipHash24(int cRounds, int dRounds)
    {
        compressionRounds = cRounds;
        finalizationRounds = dRounds;
    }

    public string ReadText()
    {
        return StringTable2.Lookup(-2077768397) + compressionRounds.ToString() + StringTable2.Lookup(-2076875419) + finalizationRounds.ToString();
    }

    public int GetPosition()
    {
        return 8;
    }

    public void Attach(ICipherParameters parameters)
    {
        KeyParameter key = parameters as KeyParameter;
        if (!(parameters is KeyParameter))
            throw new ArgumentException(StringTable2.Lookup(-2077768404), StringTable2.Lookup(-2077768326));

        byte[] k = key.GetKey();

        if (k.Length != 16)
            throw new ArgumentException(StringTable2.Lookup(-2077768329), StringTable2.Lookup(-2077768301));

        // The 16-byte key is read as two little-endian 64-bit halves; any other length is rejected
        // above.
        keyLow = (long)EndianBitConverter.ReadUInt64LittleEndianAt(k, 0);
        keyHigh = (long)EndianBitConverter.ReadUInt64LittleEndianAt(k, 8);

        Flush();
    }

    /// <summary>
    /// Bytes enter at the top of currentWord and shift down, so after eight bytes the first one
    /// sits in the lowest byte, matching a little-endian word.
    /// </summary>
    public void WriteByte(byte b)
    {
        currentWord = (long)((ulong)currentWord >> 8) | (((long)b) << 56);
        if (++pendingBytes == 8)
        {
            CompressBlock();
            pendingBytes = 0;
        }
    }

    public void WriteBytes(byte[] input, int offset, int length)
    {
        // end is length rounded down to a multiple of 8; for length 13 it is 8, leaving 5 trailing
        // bytes.
        int n = 0, end = length & ~7;

        // With no pending bytes, whole words are read straight from input, and the tail bytes are
        // shifted in to become the new pending count.
        if (pendingBytes == 0)
        {
            for (; n < end; n += 8)
            {
                currentWord = (long)EndianBitConverter.ReadUInt64LittleEndianAt(input, offset + n);
                CompressBlock();
            }

            for (; n < length; ++n)
            {
                currentWord = (long)((ulong)currentWord >> 8) | (((long)input[offset + n]) << 56);
            }

            pendingBytes = length - end;
            return;
        }

        // Here pendingBytes already sit in the top of currentWord; for pendingBytes 3, left is 24,
        // currentWord shifted right by 40 (the shift count -24 is masked to 40) drops them to the
        // low 24 bits, and the new word shifted left 24 fills the other five bytes; afterward
        // currentWord keeps the new word, whose top three bytes become the next pending bytes, so
        // pendingBytes stays unchanged.
        int left = pendingBytes << 3;
        for (; n < end; n += 8)
        {
            ulong ml = EndianBitConverter.ReadUInt64LittleEndianAt(input, offset + n);
            currentWord = ((long)ml << left) | (long)((ulong)currentWord >> -left);
            CompressBlock();
            currentWord = (long)ml;
        }

        for (; n < length; ++n)
        {
            currentWord = (long)((ulong)currentWord >> 8) | (((long)input[offset + n]) << 56);
            if (++pendingBytes == 8)
            {
                CompressBlock();
                pendingBytes = 0;
            }
        }
    }

    public long FinalizeHash()
    {
        // The two shifts move the pending bytes to the bottom and clear the rest; they are split
        // so that with pendingBytes 0 the total of 64 bits really clears the word, since one shift
        // by 64 would be masked to 0.
        currentWord = (long)((ulong)currentWord >> ((7 - pendingBytes) << 3));
        currentWord = (long)((ulong)currentWord >> 8);
        // The top byte gets the message length mod 256: blockCount times 8 plus the pending bytes,
        // for example 2 blocks and 3 bytes give 19.
        currentWord |= (long)((blockCount << 3) + pendingBytes) << 56;

        CompressBlock();

        // XOR with 0xff on state2 marks the switch from compression to finalization before the
        // finalization rounds run.
        state2 ^= 0xff;

        ApplyRounds(finalizationRounds);

        long r = state0 ^ state1 ^ state2 ^ state3;

        // The state is reset with the same key, so the instance can hash another message without
        // calling Attach again.
        Flush();

        return r;
    }

    public int ReadBytes(byte[] output, int outOff)
    {
        // The hash is written as 8 little-endian bytes, which is the count GetPosition also
        // reports.
        EndianBitConverter.WriteUInt64LittleEndianAt((ulong)FinalizeHash(), output, outOff);
        return 8;
    }

    /// <summary>
    /// Seeds the four state words from the two key halves XORed with the fixed SipHash
    /// initialization constants and clears buffered input and the block count.
    /// </summary>
    public void Flush()
    {
        state0 = keyLow ^ 0x736f6d6570736575L;
        state1 = keyHigh ^ 0x646f72616e646f6dL;
        state2 = keyLow ^ 0x6c7967656e657261L;
        state3 = keyHigh ^ 0x7465646279746573L;
        currentWord = 0;
        pendingBytes = 0;
        blockCount = 0;
    }

    protected void CompressBlock()
    {
        // blockCount is incremented for every compressed word, including the final length word,
        // and feeds the length byte in FinalizeHash.
        blockCount++;
        state3 ^= currentWord;
        ApplyRounds(compressionRounds);
        state0 ^= currentWord;
    }

    protected void ApplyRounds(int n)
    {
        long r0 = state0;
        long r1 = state1;
        long r2 = state2;
        long r3 = state3;

        // Each iteration is one SipRound of add, rotate and XOR steps, worked on locals and
        // written back once at the end.
        for (int r = 0; r < n; ++r)
        {
            r0 += r1;
            r2 += r3;
            r1 = SipHash24.RotateLeft(r1, 13);
            r3 = SipHash24.RotateLeft(r3, 16);
            r1 ^= r0;
            r3 ^= r2;

            r0 = SipHash24.RotateLeft(r0, 32);

            r2 += r1;
            r0 += r3;
            r1 = SipHash24.RotateLeft(r1, 17);
            r3 = SipHash24.RotateLeft(r3, 21);
            r1 ^= r2;
            r3 ^= r0;

            r2 = SipHash24.RotateLeft(r2, 32);
        }

        state0 = r0;
        state1 = r1;
        state2 = r2;
        state3 = r3;
    }

    protected static long RotateLeft(long n, int offset)
    {
        ulong u = (ulong)n;
        // A right shift by -offset is masked to 64 minus offset, so the two halves combine into a
        // 64-bit rotation.
        u = (u << offset) | (u >> -offset);
        return (long)u;
    }
}

internal sealed class LineBreakLayout : ItemCacheBase
{
    public LineBreakLayout(SizeF logicSizeMM, FlagSet26 flags, FlagSet25 options, float scaleX)
        : base(logicSizeMM, flags, options, scaleX)
    {
    }

    public override bool AllowsOverflow()
    {
        return false;
    }

    /// <summary>
    /// Each pass tries the current page, then a fresh page; if neither accepts the item, the whole
    /// flow is rebuilt at a larger scale and the loop tries again.
    /// </summary>
    public override void LayoutLine(CacheItem item)
    {
        while (true)
        {
            if (GetPageFlow().TryPlace(item))
                return;

            if (GetPageFlow().TryPlaceOnNewPage(item))
                return;

            float scale = ComputeRequiredScale(item);

            SetPageFlow(BuildFlow(scale));
        }
    }

    /// <summary>
    /// Takes the larger of the fit measures for a new page and the current page, and also
    /// ComputeMaxScale when it is positive; for 1.2, 0.9 and 0 the result is 1.2.
    /// </summary>
    private float ComputeRequiredScale(CacheItem item)
    {
        float newPageScale = GetPageFlow().MeasureFitOnNewPage(item);
        float currentScale = GetPageFlow().MeasureFit(item);
        float maxScale = GetPageFlow().ComputeMaxScale();
        float result = Math.Max(newPageScale, currentScale);
        if (maxScale > 0f)
            result = Math.Max(result, maxScale);
        return result;
    }

    /// <summary>
    /// The new flow copies page size, orientation, type and context from the current one, starts
    /// with one page and re-places the items already placed, in their original order, so earlier
    /// layout is kept at the new scale.
    /// </summary>
    private PageFlow BuildFlow(float scale)
    {
        PageFlow result = new PageFlow(GetPageFlow().PageSize(), scale, GetPageFlow().Orientation(), GetPageFlow().PageType(), GetContext());
        result.AddPage();
        foreach (CacheItem placed in GetPageFlow().PlacedItems())
        {
            if (!result.TryPlace(placed))
                result.TryPlaceOnNewPage(placed);
        }
        return result;
    }
}
