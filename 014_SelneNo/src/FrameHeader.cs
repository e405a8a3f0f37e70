/// <summary>
/// Mutable holder for a frame's width, height, depth, flags and entry array, each read and set
/// through plain accessors without validation. The entry array is stored and returned by reference
/// and stays null until SetEntries is called.
/// </summary>
internal sealed class FrameHeader
{
    private uint width;
    private uint height;
    private uint depth;
    private FrameEntry[] entries;
    private uint flags;
    public FrameHeader()
    {
    }
    public uint GetWidth()
    {
        return width;
    }
    public void SetWidth(uint value)
    {
        width = value;
    }
    public uint GetHeight()
    {
        return height;
    }
    public void SetHeight(uint value)
    {
        height = value;
    }
    public uint GetDepth()
    {
        return depth;
    }
    public void SetDepth(uint value)
    {
        depth = value;
    }
    public FrameEntry[] GetEntries()
    {
        return entries;
    }
    public void SetEntries(FrameEntry[] value)
    {
        entries = value;
    }
    public uint GetFlags()
    {
        return flags;
    }
    public void SetFlags(uint value)
    {
        flags = value;
    }
}
