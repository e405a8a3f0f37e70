/*
 * Decodes a sequence of samples into bytes as a BaseNode that skips whitespace and uses the
 * delimiter and keyword byte sequences set in its constructor. Reset clears the output and
 * installs a new Standard-mode PortConfig. Initialize creates a ByteWriter2 sized from the width,
 * and each CodeSample call maps one sample through the PortConfig and appends the resulting byte.
 * Finish copies the written bytes, minus a leading run, into decodedBytes. CodeSample and Finish
 * need Initialize to have run since the last Reset, because Reset sets the writer to null.
 */
using System;

internal sealed class ScanDecoder : BaseNode, IDimensionPair
{
    private byte[] decodedBytes;
    private ByteWriter2 writer;
    private PortConfig config;
    private int width;
    private int height;

    public ScanDecoder(PixelBufferOptions options, BaseNode parent)
        : base(options, parent)
    {
        SetSkipWhitespace(true);
        // Delimiters and keywords are strings from the string table, encoded as ASCII bytes for
        // the base parser.
        Delimiters = new byte[][]
        {
            System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109583273)),
            System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109583319)),
            System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109589093)),
            System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109589116))
        };
        Keywords = new byte[][]
        {
            System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109583172)),
            System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109583219)),
            System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109583230)),
            System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109583204)),
            System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109581575)),
            System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109581593)),
            System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109581584)),
            System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109581803)),
            System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109582994)),
            System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109582982))
        };
    }

    public byte[] GetDecodedBytes()
    {
        return this.decodedBytes;
    }

    public int Height()
    {
        return this.height;
    }

    public void Height(int value)
    {
        this.height = value;
    }

    public int Width()
    {
        return this.width;
    }

    public void Width(int value)
    {
        this.width = value;
    }

    public override void Reset()
    {
        this.decodedBytes = null;
        this.writer = null;
        // A new PortConfig is created on each Reset before the base resets, so no decoding state
        // carries over between runs.
        this.config = new PortConfig(PortConfig.ConfigMode.Standard);
        base.Reset();
    }

    protected override void CodeSample(int index)
    {
        // Each sample is mapped through config and appended to the writer before the base class
        // handles the index.
        byte value = this.config.Decode(this.Samples[index]);
        this.writer.WriteByte(value);
        base.CodeSample(index);
    }

    protected override void Initialize()
    {
        base.Initialize();
        // The base initializes first, then the writer is created with the width as its size
        // argument.
        this.writer = new ByteWriter2(((IDimensionPair)this).Width());
    }

    protected override void Finish()
    {
        // The first GetBitsPerChannel() bytes written are dropped. With 20 bytes written and a
        // value of 8, bytes 8 to 19 become the 12-byte result.
        this.decodedBytes = new byte[this.writer.GetPosition() - this.GetContext().GetBitsPerChannel()];
        System.Array.Copy(this.writer.GetBytes(), this.GetContext().GetBitsPerChannel(), this.decodedBytes, 0, this.writer.GetPosition() - this.GetContext().GetBitsPerChannel());
        base.Finish();
    }
}
