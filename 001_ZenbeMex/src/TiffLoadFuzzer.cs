/// <summary>
/// Holds three separate helpers. A reader takes its buffer from the source context when cleared,
/// and when asked to refill it reports an error and hands back a fixed two-byte marker. A pool
/// stores length-prefixed encoded strings in blocks and returns a packed offset. An abstract
/// detector scores a buffer as 4-byte code units.
/// </summary>
internal class JpegTrailerWriter : BitStreamReader
{
    protected SourceContext sourceContext;

    public JpegTrailerWriter(SourceContext d)
    {
        SetBuffer(null, 0);
        sourceContext = d;
    }

    private static readonly byte[] endOfImageMarker = new byte[] { 255, 217 };

    public override void ClearBuffer()
    {
        ByteSink2 d = sourceContext.cokf();
        SetBuffer(d.yae, d.yah);
    }

    public override bool RefillBuffer()
    {
        sourceContext.coje.daxn((ErrorCode4)100);
        // Instead of signalling the end of data, the refill returns true with the two marker
        // bytes, after reporting error code 100.
        SetBuffer(endOfImageMarker, 2);
        return true;
    }
}
internal sealed class StringPool2
{
    private System.Collections.Generic.List<CursorPosition2> blocks;
    private readonly System.Text.Encoding encoding;

    internal StringPool2(System.Text.Encoding d)
    {
        encoding = d;
        SetBlocks(new System.Collections.Generic.List<CursorPosition2>());
        GetBlocks().Add(new CursorPosition2());
    }

    internal int AddString(string d)
    {
        CursorPosition2 entry = new CursorPosition2();
        byte[] bytes = encoding.GetBytes(d);
        entry.epnw().dtei(VarIntCodec.Encode(bytes.Length));
        entry.epnw().dtei(bytes);
        CursorPosition2 lastBlock = GetBlocks()[GetBlocks().Count - 1];
        // An entry that would take the current block past 64512 bytes starts a new block. An
        // oversized entry still goes into that new block.
        if (lastBlock.epnx() + entry.epnx() > 64512)
        {
            lastBlock.epnv();
            GetBlocks().Add(new CursorPosition2());
            lastBlock = GetBlocks()[GetBlocks().Count - 1];
        }
        // The offset is the block index times 65536 plus the position in the block. Index 2 at
        // position 300 gives 131372.
        int offset = (GetBlocks().Count - 1) * 65536 + lastBlock.epnx();
        entry.epnv(lastBlock);
        return offset;
    }

    internal System.Collections.Generic.List<CursorPosition2> GetBlocks()
    {
        return blocks;
    }

    private void SetBlocks(System.Collections.Generic.List<CursorPosition2> d)
    {
        blocks = d;
    }
}
internal abstract class Utf32Detector : LevelHelper
{
    public abstract int ReadCodeUnit(byte[] p0, int p1);

    protected Utf32Detector()
    {
    }

    public override DetectionResult FindDescriptor(ByteSource4 d)
    {
        int invalid, confidence, valid, i, codeUnit;
        bool hasBom;
        byte[] buffer = d.fbwo();
        // This rounds down to whole 4-byte units: 10 bytes give 8.
        int length = d.fbwp() / 4 * 4;
        valid = 0;
        invalid = 0;
        hasBom = false;
        confidence = 0;
        if (length == 0)
        {
            return null;
        }
        if (ReadCodeUnit(buffer, 0) == 65279)
        {
            hasBom = true;
        }
        for (i = 0; i < length; i += 4)
        {
            codeUnit = ReadCodeUnit(buffer, i);
            if (codeUnit < 0 || codeUnit >= 1114111 || codeUnit >= 55296 && codeUnit <= 57343)
            {
                invalid++;
            }
            else
            {
                valid++;
            }
        }
        // A leading 65279 with nothing invalid scores 100, and with valid more than ten times
        // invalid it scores 80. Without it, none invalid scores 100 above three valid and 80
        // otherwise. For example, 22 valid against 2 invalid scores 25, and zero returns null.
        if (hasBom && invalid == 0)
        {
            confidence = 100;
        }
        else if (hasBom && valid > invalid * 10)
        {
            confidence = 80;
        }
        else if (valid > 3 && invalid == 0)
        {
            confidence = 100;
        }
        else if (valid > 0 && invalid == 0)
        {
            confidence = 80;
        }
        else if (valid > invalid * 10)
        {
            confidence = 25;
        }
        if (confidence != 0)
        {
            return new DetectionResult(this, confidence);
        }
        return null;
    }
}
