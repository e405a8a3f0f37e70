/// <summary>
/// Holds one render state: a ColorValue6 header, content data, style and palette flag kinds, short
/// left, top and flags values, geometry, a Layer, an AffineMatrix7 and mesh data. Each has a plain
/// get/set pair with no validation or null checks. IsActive and IsLocked pass 1 and 0 respectively
/// to the inherited HasFlag.
/// </summary>
internal sealed class RenderState4 : ContextBase3
{
    private ColorValue6 header;
    private ContentData content;
    private FlagKind4 style;
    private FlagKind2 palette;
    private short left;
    private short top;
    private short flags;
    private GeometryData geometry;
    /// <summary>
    /// Exposed through GetTransform and SetTransform, but its type is Layer.
    /// </summary>
    private Layer transform;
    /// <summary>
    /// Exposed through GetClip and SetClip, but its type is AffineMatrix7.
    /// </summary>
    private AffineMatrix7 clip;
    /// <summary>
    /// Exposed through GetEffects and SetEffects, and holds MeshData.
    /// </summary>
    private MeshData effects;

    public bool IsActive()
    {
        return this.HasFlag(1);
    }

    public bool IsLocked()
    {
        return this.HasFlag(0);
    }

    public ColorValue6 GetHeader()
    {
        return this.header;
    }

    public void SetHeader(ColorValue6 value)
    {
        this.header = value;
    }

    public ContentData GetContent()
    {
        return this.content;
    }

    public void SetContent(ContentData value)
    {
        this.content = value;
    }

    public FlagKind4 GetStyle()
    {
        return this.style;
    }

    public void SetStyle(FlagKind4 value)
    {
        this.style = value;
    }

    public FlagKind2 GetPalette()
    {
        return this.palette;
    }

    public void SetPalette(FlagKind2 value)
    {
        this.palette = value;
    }

    public short GetLeft()
    {
        return this.left;
    }

    public void SetLeft(short value)
    {
        this.left = value;
    }

    public short GetTop()
    {
        return this.top;
    }

    public void SetTop(short value)
    {
        this.top = value;
    }

    public short GetFlags()
    {
        return this.flags;
    }

    public void SetFlags(short value)
    {
        this.flags = value;
    }

    public GeometryData GetGeometry()
    {
        return this.geometry;
    }

    public void SetGeometry(GeometryData value)
    {
        this.geometry = value;
    }

    public Layer GetTransform()
    {
        return this.transform;
    }

    public void SetTransform(Layer value)
    {
        this.transform = value;
    }

    public AffineMatrix7 GetClip()
    {
        return this.clip;
    }

    public void SetClip(AffineMatrix7 value)
    {
        this.clip = value;
    }

    public MeshData GetEffects()
    {
        return this.effects;
    }

    public void SetEffects(MeshData value)
    {
        this.effects = value;
    }

}
