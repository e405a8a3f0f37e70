/*
 * Captures a length-limited block of bytes after a start token, runs each byte through a Huffman
 * PngCompressor, and exposes the result minus a leading offset. OnStart sizes the buffer from
 * Limit, OnByteConsumed feeds it, and OnCaptureComplete trims it using the owner's data offset.
 */
using System;
using System.Text;

internal sealed class EncodedBlockFilter : ChainedRuleBase, PatternState
{
    private byte[] output;

    private ByteBuffer3 buffer;

    private PngCompressor compressor;

    /// <summary>
    /// Space (32) and line feed (10) are the only bytes allowed once the limit is passed.
    /// </summary>
    private byte[] terminators;

    private int limit;

    private int offset;

    private bool capturing;

    public EncodedBlockFilter(DecodeContext context, ChainedRuleBase parent) : base(context, parent)
    {
        SetSkipsOnMatch(true);
        StartTokens = new byte[][]
        {
            Encoding.ASCII.GetBytes("NumberLinear"),
            Encoding.ASCII.GetBytes("Linear"),
            Encoding.ASCII.GetBytes("Two"),
            Encoding.ASCII.GetBytes("Three")
        };
        EndTokens = new byte[][]
        {
            Encoding.ASCII.GetBytes("SINGLE_VALUE"),
            Encoding.ASCII.GetBytes("BIT_MASK"),
            Encoding.ASCII.GetBytes("NIBBLE_PER_BYTE"),
            Encoding.ASCII.GetBytes("SIX_BIT_PER_BYTE"),
            Encoding.ASCII.GetBytes("One"),
            Encoding.ASCII.GetBytes("Zero"),
            Encoding.ASCII.GetBytes("Positive"),
            Encoding.ASCII.GetBytes("Negative"),
            Encoding.ASCII.GetBytes("Truncate"),
            Encoding.ASCII.GetBytes("Four")
        };
        terminators = new byte[]
        {
            32,
            10
        };
    }

    public byte[] GetOutput()
    {
        return output;
    }

    public int Offset
    {
        get
        {
            return offset;
        }

        set
        {
            offset = value;
        }
    }

    public int Limit
    {
        get
        {
            return limit;
        }

        set
        {
            limit = value;
        }
    }

    /// <summary>
    /// A new compressor on each reset means encoding state never carries over between blocks.
    /// </summary>
    public override void ResetState()
    {
        output = null;
        buffer = null;
        compressor = new PngCompressor(PngCompressor.CipherKind.Huffman);
        base.ResetState();
    }

    /// <summary>
    /// Length is counted from StartIndex inclusive. With Limit 4 and StartIndex 10, positions 10–13
    /// are encoded; position 14 stops capture and must be a terminator, or a DecodeException is
    /// thrown.
    /// </summary>
    protected override void OnByteConsumed(int position)
    {
        int maxLength = Limit;
        if (position - StartIndex + 1 > maxLength)
        {
            capturing = false;
            if (Array.IndexOf<byte>(terminators, SymbolsList[position]) == -1)
            {
                throw new DecodeException(string.Format("Invalid encoding rule encountered in Vr: {0}", position));
            }
        }

        if (capturing)
        {
            byte value = compressor.Encode(SymbolsList[position]);
            buffer.WriteByte(value);
        }

        base.OnByteConsumed(position);
    }

    protected override void OnStart()
    {
        base.OnStart();
        buffer = new ByteBuffer3(Limit);
        capturing = true;
    }

    /// <summary>
    /// The first data-offset bytes are dropped: with 10 bytes written and offset 3, output receives
    /// the 7 bytes starting at index 3.
    /// </summary>
    protected override void OnCaptureComplete()
    {
        output = new byte[buffer.GetPosition() - GetOwner().GetDataOffset()];
        Array.Copy(buffer.GetBuffer(), GetOwner().GetDataOffset(), output, 0, buffer.GetPosition() - GetOwner().GetDataOffset());
        base.OnCaptureComplete();
    }
}
