/// <summary>
/// Holds an image's width, height and depth as unsigned values, plus an array of ChannelStore
/// entries. The setters store values as given, with no range or null checks, and GetEntries returns
/// the stored array reference.
/// </summary>
internal sealed class ImageInfo
{
    private uint width;
    private uint height;
    private uint depth;
    private ChannelStore[] entries;

    public ImageInfo()
    {
    }


    public uint GetDepth()
    {
        return depth;
    }

    public void SetDepth(uint a)
    {
        depth = a;
    }


    public uint GetWidth()
    {
        return width;
    }

    public void SetWidth(uint a)
    {
        width = a;
    }


    public uint GetHeight()
    {
        return height;
    }

    public void SetHeight(uint a)
    {
        height = a;
    }


    public ChannelStore[] GetEntries()
    {
        return entries;
    }


    public void SetEntries(ChannelStore[] a)
    {
        entries = a;
    }
}
