/// <summary>
/// Measures how far a paragraph sits inside the host section's bounds on each side, for subclasses
/// that act on it in Apply. UpdateOffsets alone writes this state. The left gap is the paragraph's
/// left minus the host's left, and the right gap is the host's right minus the paragraph's right. A
/// side counts as clipped when its gap is below 2.25: for example, host left 10 and paragraph left
/// 11 give a gap of 1, so the left is clipped. Until UpdateOffsets runs, the getters return zero
/// and false.
/// </summary>
internal abstract class EdgeTracker : IAirSink
{
    private readonly ISectionBounds host;
    private readonly HandlerRegistry context;
    private float leftOffset;
    private float rightOffset;
    private bool leftClipped;
    private bool rightClipped;

    public abstract void Apply(Paragraph2 paragraph);

    internal EdgeTracker(ISectionBounds host, HandlerRegistry context)
    {
        this.host = host;
        this.context = context;
    }

    protected ISectionBounds Host()
    {
        return this.host;
    }

    protected HandlerRegistry Context()
    {
        return this.context;
    }

    protected float LeftOffset()
    {
        return this.leftOffset;
    }

    private void SetLeftOffset(float value)
    {
        this.leftOffset = value;
    }

    protected float RightOffset()
    {
        return this.rightOffset;
    }

    private void SetRightOffset(float value)
    {
        this.rightOffset = value;
    }

    protected bool LeftClipped()
    {
        return this.leftClipped;
    }

    private void SetLeftClipped(bool value)
    {
        this.leftClipped = value;
    }

    protected bool RightClipped()
    {
        return this.rightClipped;
    }

    private void SetRightClipped(bool value)
    {
        this.rightClipped = value;
    }

    protected void UpdateOffsets(Paragraph2 paragraph)
    {
        this.SetLeftOffset(paragraph.ComputeLeftBounds().Left - this.Host().GetBounds().Left);
        this.SetRightOffset(this.Host().GetBounds().Right - paragraph.ComputeLeftBounds().Right);
        this.SetLeftClipped((this.LeftOffset() < 2.25f));
        this.SetRightClipped((this.RightOffset() < 2.25f));
    }
}
