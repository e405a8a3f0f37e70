/// <summary>
/// Mutable holder for a header block, a palette, a current row index and a byte buffer, with no
/// checks on any value.
/// </summary>
internal sealed class ImageState
{
    private HeaderBlock2 source;
    private ColorPalette5 palette;
    private int rowIndex;
    private byte[] buffer;

    public HeaderBlock2 GetSource() => source;

    public void SetSource(HeaderBlock2 value) => source = value;

    public ColorPalette5 GetPalette() => palette;

    public void SetPalette(ColorPalette5 value) => palette = value;

    public int GetRowIndex() => rowIndex;

    public void SetRowIndex(int value) => rowIndex = value;

    public byte[] GetBuffer() => buffer;

    public void SetBuffer(byte[] value) => buffer = value;
}
