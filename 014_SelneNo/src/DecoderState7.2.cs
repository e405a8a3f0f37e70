internal partial class DecoderState7
{
    private int depth;

    private int offset;

    private int stride;

    private bool tiled;

    private object[] values;

    private Transform2D palette;

    /// <summary>
    /// channels and scale start at 1 rather than 0, so a state that never sets them still reports
    /// one channel and a scale of one.
    /// </summary>
    private int channels = 1;

    private int scale = 1;

    private int[] indices;

    protected DecoderState7()
    {
    }

    /// <summary>
    /// Picks the state from the "Color Organization" integer in the property dictionary on top of
    /// the stack. 1 gives a plain DecoderState7, 3 gives a TreeNode4, and 4 throws
    /// NotImplementedException. Any other value, or a top item that is not a PropertyDictionary,
    /// falls back to a plain DecoderState7.
    /// </summary>
    public static DecoderState7 Create(MarkedStack stack, string name)
    {
        var properties = stack.Peek() as PropertyDictionary;
        if (properties != null)
        {
            // key is used only to build the error message; the lookup passes the same text as a
            // literal.
            const string key = "Color Organization";
            int organization = properties.GetInt("Color Organization");
            switch (organization)
            {
                case 1:
                    return new DecoderState7(stack, name);
                case 3:
                    return new TreeNode4(stack);
                case 4:
                    throw new System.NotImplementedException(string.Format("The TIFF image has unsupported '{0}' value '{1}'", key, organization));
            }
        }

        return new DecoderState7(stack, name);
    }

    public int GetChannels()
    {
        return this.channels;
    }

    protected void SetChannels(int value)
    {
        this.channels = value;
    }

    public int GetDepth()
    {
        return this.depth;
    }

    protected void SetDepth(int value)
    {
        this.depth = value;
    }

    public int GetOffset()
    {
        return this.offset;
    }

    protected void SetOffset(int value)
    {
        this.offset = value;
    }

    /// <summary>
    /// Only the stride accessors are virtual, so a derived state can override how stride is
    /// reported or stored.
    /// </summary>
    public virtual int GetStride()
    {
        return this.stride;
    }

    protected virtual void SetStride(int value)
    {
        this.stride = value;
    }

    public bool IsTiled()
    {
        return this.tiled;
    }

    protected void SetTiled(bool value)
    {
        this.tiled = value;
    }

    public object[] GetValues()
    {
        return this.values;
    }

    protected void SetValues(object[] value)
    {
        this.values = value;
    }

    public Transform2D GetPalette()
    {
        return this.palette;
    }

    protected void SetPalette(Transform2D value)
    {
        this.palette = value;
    }

    public int GetScale()
    {
        return this.scale;
    }

    protected void SetScale(int value)
    {
        this.scale = value;
    }

    /// <summary>
    /// True only when the palette's ScaleY equals the negated offset and its OffsetY equals the
    /// offset; for example, an offset of 5 needs ScaleY -5 and OffsetY 5.
    /// </summary>
    public bool HasCenteredBounds()
    {
        return this.GetPalette().ScaleY == -this.GetOffset() && this.GetPalette().OffsetY == this.GetOffset();
    }

    public int[] GetIndices()
    {
        return this.indices;
    }

    protected void SetIndices(int[] value)
    {
        this.indices = value;
    }

    /// <summary>
    /// Lets derived code load a property dictionary into any given state through that state's
    /// LoadProperties.
    /// </summary>
    protected static void InitializeFrom(DecoderState7 state, PropertyDictionary properties)
    {
        state.LoadProperties(properties);
    }
}
