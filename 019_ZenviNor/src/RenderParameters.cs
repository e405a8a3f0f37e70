/// <summary>
/// Stores render settings in mutable form: four integers, three unsigned flag-like words, an entry
/// array and two image file records. Each getter and setter reads or writes a field directly, with
/// no checks. The integers and words start at zero and the references start null until set.
/// </summary>
internal sealed class RenderParameters
{
    private int index;

    private int offset;

    private int depth;

    private int stride;

    private uint flags;

    private uint mask;

    private uint checksum;

    /// <summary>
    /// SetEntries keeps the caller's array reference rather than copying it, so later changes to
    /// that array show up here.
    /// </summary>
    private BufferState2[] entries;

    /// <summary>
    /// Primary and secondary are independent slots; nothing here requires either one to be set.
    /// </summary>
    private ImageFileInfo primary;

    private ImageFileInfo secondary;

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    public int GetOffset()
    {
        return offset;
    }

    public void SetOffset(int value)
    {
        offset = value;
    }

    public int GetDepth()
    {
        return depth;
    }

    public void SetDepth(int value)
    {
        depth = value;
    }

    public int GetStride()
    {
        return stride;
    }

    public void SetStride(int value)
    {
        stride = value;
    }

    public uint GetFlags()
    {
        return flags;
    }

    public void SetFlags(uint value)
    {
        flags = value;
    }

    public uint GetMask()
    {
        return mask;
    }

    public void SetMask(uint value)
    {
        mask = value;
    }

    public uint GetChecksum()
    {
        return checksum;
    }

    public void SetChecksum(uint value)
    {
        checksum = value;
    }

    public BufferState2[] GetEntries()
    {
        return entries;
    }

    public void SetEntries(BufferState2[] value)
    {
        entries = value;
    }

    public ImageFileInfo GetPrimary()
    {
        return primary;
    }

    public void SetPrimary(ImageFileInfo value)
    {
        primary = value;
    }

    public ImageFileInfo GetSecondary()
    {
        return secondary;
    }

    public void SetSecondary(ImageFileInfo value)
    {
        secondary = value;
    }
}
