/// <summary>
/// Two plain data holders whose getters and setters are methods rather than properties, with no
/// validation or derived values. TileBatch gets its tile array and dirty flag once, at
/// construction, and lets material and opacity change afterwards. ChunkHeader keeps nine fields,
/// each set on its own.
/// </summary>
[Tag]
internal sealed class TileBatch
{
    /// <summary>
    /// There is no setter, so the constructor's value is the batch's dirty state for its whole
    /// life.
    /// </summary>
    private bool isDirty;

    /// <summary>
    /// The constructor stores the array reference, not a copy, so later changes to the caller's
    /// array show up in the batch.
    /// </summary>
    private PointD3[] tiles;

    /// <summary>
    /// Until SetMaterial runs this is null, and opacity stays 0 until SetOpacity runs.
    /// </summary>
    private TextShape2 material;

    private float opacity;

    public TileBatch(PointD3[] tiles, bool isDirty)
    {
        this.tiles = tiles;
        this.isDirty = isDirty;
    }

    public bool IsDirty()
    {
        return this.isDirty;
    }

    /// <summary>
    /// Returns the stored array itself, so callers can modify the batch's tiles through it.
    /// </summary>
    public PointD3[] Tiles()
    {
        return this.tiles;
    }

    public TextShape2 Material()
    {
        return this.material;
    }

    public void SetMaterial(TextShape2 value)
    {
        material = value;
    }

    public float Opacity()
    {
        return this.opacity;
    }

    public void SetOpacity(float value)
    {
        opacity = value;
    }
}

internal sealed class ChunkHeader
{
    private int width;

    private int height;

    private int depth;

    /// <summary>
    /// Count is set separately from Entries, and nothing here keeps it equal to the array's length.
    /// </summary>
    private int count;

    private uint flags;

    /// <summary>
    /// SetEntries stores the reference as given, so null or an array shared with the caller is
    /// kept.
    /// </summary>
    private DecoderState3[] entries;

    private uint checksum;

    private int offset;

    private float scale;

    public int Width()
    {
        return this.width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    public int Height()
    {
        return this.height;
    }

    public void SetHeight(int value)
    {
        height = value;
    }

    public int Depth()
    {
        return this.depth;
    }

    public void SetDepth(int value)
    {
        depth = value;
    }

    public int Count()
    {
        return this.count;
    }

    public void SetCount(int value)
    {
        count = value;
    }

    public uint Flags()
    {
        return this.flags;
    }

    public void SetFlags(uint value)
    {
        flags = value;
    }

    public DecoderState3[] Entries()
    {
        return this.entries;
    }

    public void SetEntries(DecoderState3[] value)
    {
        entries = value;
    }

    public uint Checksum()
    {
        return this.checksum;
    }

    public void SetChecksum(uint value)
    {
        checksum = value;
    }

    public int Offset()
    {
        return this.offset;
    }

    public void SetOffset(int value)
    {
        offset = value;
    }

    public float Scale()
    {
        return this.scale;
    }

    public void SetScale(float value)
    {
        scale = value;
    }
}
