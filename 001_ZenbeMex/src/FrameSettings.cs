/// <summary>
/// Holds two padding values, a frame mode and a float scale behind plain getters and setters. The
/// default constructor uses two new PaddingValue instances, FrameMode.Standard and a scale of 0.75.
/// Duplicate builds a new instance from the Clone of each padding plus the current mode and scale,
/// whereas the setters and the four-argument constructor store the padding objects they are given
/// as they are.
/// </summary>
internal sealed class FrameSettings
{
    private PaddingValue outerPadding;
    private PaddingValue innerPadding;
    private FrameMode mode;
    private float scale;

    //----------------------------------------------------------------------

    public FrameSettings()
        : this(new PaddingValue(), new PaddingValue(), FrameMode.Standard, 0.75f)
    {
    }

    public FrameSettings(PaddingValue outerPadding, PaddingValue innerPadding, FrameMode mode, float scale)
    {
        this.outerPadding = outerPadding;
        this.innerPadding = innerPadding;
        this.mode = mode;
        this.scale = scale;
    }

    //----------------------------------------------------------------------

    public FrameSettings Duplicate()
    {
        return new FrameSettings(GetOuterPadding().Clone(), GetInnerPadding().Clone(), GetMode(), GetScale());
    }

    public PaddingValue GetOuterPadding()
    {
        return this.outerPadding;
    }

    public void SetOuterPadding(PaddingValue value)
    {
        this.outerPadding = value;
    }

    public PaddingValue GetInnerPadding()
    {
        return this.innerPadding;
    }

    public void SetInnerPadding(PaddingValue value)
    {
        this.innerPadding = value;
    }

    public FrameMode GetMode()
    {
        return this.mode;
    }

    public void SetMode(FrameMode value)
    {
        this.mode = value;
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
