/// <summary>
/// Holds a source element, a scale factor and an enabled flag, all fixed at construction and
/// exposed read-only through getters.
/// </summary>
internal sealed class ImageRenderContext
{
    private readonly ElementRef source;

    private readonly bool isEnabled;

    private readonly float scale;

    public ImageRenderContext(ElementRef source, float scale, bool isEnabled)
    {
        this.source = source;
        this.scale = scale;
        this.isEnabled = isEnabled;
    }

    public ElementRef GetSource()
    {
        return this.source;
    }

    public float GetScale()
    {
        return this.scale;
    }

    public bool GetIsEnabled()
    {
        return this.isEnabled;
    }
}
