/*
 * Reads a small header from a byte buffer. Initialize takes width, height and depth with one
 * ReadByte call each, in that order, and stores them in fields that also have plain setters. The
 * constructor tags the reader with the palette header record type.
 */
using System.Runtime.CompilerServices;

[Label]
internal sealed class PaletteHeaderReader : BinaryBufferReader
{
    private int width;
    private int height;
    private int depth;

    public PaletteHeaderReader( byte[] data)
        : base(data)
        => this.SetOwner(BinaryRecordType.PaletteHeader);

    public int GetWidthValue()
    {
        return this.width;
    }

    public void SetWidthValue( int value)
    {
        this.width = value;
    }

    public int GetHeightValue()
    {
        return this.height;
    }

    public void SetHeightValue( int value)
    {
        this.height = value;
    }

    public int GetDepthValue()
    {
        return this.depth;
    }

    public void SetDepthValue( int value)
    {
        this.depth = value;
    }

    public override void Initialize()
    {
        // The order of these reads is the header's byte order; swapping two of them swaps the
        // fields.
        this.SetWidthValue(this.ReadByte());
        this.SetHeightValue(this.ReadByte());
        this.SetDepthValue(this.ReadByte());
    }
}
