/// <summary>
/// Holds nine private values, each stored and read only through its own Get/Set pair, with no
/// checks, so any int, uint or float is kept as given. A new instance starts with every number at
/// zero and the entries array null. SetEntries keeps the caller's array reference rather than
/// copying it, and GetEntries returns that same array, so changes made through either side are seen
/// by both.
/// </summary>
internal sealed class ImageInfo3
{
    private int level;

    private int flags;

    private int order;

    private int depth;

    private uint mask;

    private ParseState2[] entries;

    private uint tag;

    private int priority;

    private float scale;

    public ImageInfo3()
    {
    }

    public int GetLevel()
    {
        return this.level;
    }

    public void SetLevel(int value)
    {
        this.level = value;
    }

    public int GetFlags()
    {
        return this.flags;
    }

    public void SetFlags(int value)
    {
        this.flags = value;
    }

    public int GetOrder()
    {
        return this.order;
    }

    public void SetOrder(int value)
    {
        this.order = value;
    }

    public int GetDepth()
    {
        return this.depth;
    }

    public void SetDepth(int value)
    {
        this.depth = value;
    }

    public uint GetMask()
    {
        return this.mask;
    }

    public void SetMask(uint value)
    {
        this.mask = value;
    }

    public ParseState2[] GetEntries()
    {
        return this.entries;
    }

    public void SetEntries(ParseState2[] value)
    {
        this.entries = value;
    }

    public uint GetTag()
    {
        return this.tag;
    }

    public void SetTag(uint value)
    {
        this.tag = value;
    }

    public int GetPriority()
    {
        return this.priority;
    }

    public void SetPriority(int value)
    {
        this.priority = value;
    }

    public float GetScale()
    {
        return this.scale;
    }

    public void SetScale(float value)
    {
        this.scale = value;
    }
}
