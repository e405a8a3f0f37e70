/// <summary>
/// Groups an AffineMatrix7 layout, FloatArrayBase style and ScaleSettings2 metadata on top of
/// ArrayHolderBase. Each get/set pair stores and returns the value exactly as given, with no
/// validation.
/// </summary>
internal sealed class StyleBundle : ArrayHolderBase
{
    private AffineMatrix7 layout;
    private FloatArrayBase style;
    private ScaleSettings2 metadata;

    public AffineMatrix7 GetLayout()
    {
        return this.layout;
    }

    public void SetLayout(AffineMatrix7 value)
    {
        this.layout = value;
    }

    public FloatArrayBase GetStyle()
    {
        return this.style;
    }

    public void SetStyle(FloatArrayBase value)
    {
        this.style = value;
    }

    public ScaleSettings2 GetMetadata()
    {
        return this.metadata;
    }

    public void SetMetadata(ScaleSettings2 value)
    {
        this.metadata = value;
    }
}
