/// <summary>
/// Carries mutable encoder settings and working objects as public fields, shared by any code that
/// holds the instance. Only the count sits behind GetCount and SetCount.
/// </summary>
internal sealed class EncodingState
{
    public Header2 Header;
    public bool IsEnabled;
    public Palette2 Palette;
    public bool IsTransparent;
    public bool IsInterlaced;
    public Canvas2 Canvas;
    public bool IsCompressed;
    public byte Mode;
    public bool IsDirty;
    public byte ColorDepth;
    public byte Flags;
    public Compressor Compressor;
    public bool IsSorted;
    private int _count;

    public int GetCount()
    {
        return _count;
    }

    public void SetCount(int value)
    {
        _count = value;
    }

}
