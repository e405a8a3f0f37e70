/// <summary>
/// Holds a text style, a brush and a scale. The constructor (through Initialize) and Reset set the
/// same values, the two static defaults and a scale of 5.0, so any change to the defaults must be
/// made in both places.
/// </summary>
internal sealed class RenderOptions2
{
    public static readonly ChannelMode2 DefaultTextStyle;
    public static readonly EncodedName DefaultBrush;
    internal ChannelMode2 textStyle;
    internal EncodedName brush;
    internal float scale;

    public RenderOptions2()
    {
        this.Initialize();
    }

    private void Initialize()
    {
        this.textStyle = RenderOptions2.DefaultTextStyle;
        this.brush = RenderOptions2.DefaultBrush;
        this.scale = 5.0f;
    }
    public ChannelMode2 GetTextStyle()
    {
        return this.textStyle;
    }
    public void SetTextStyle(ChannelMode2 value)
    {
        this.textStyle = value;
    }
    public EncodedName GetBrush()
    {
        return this.brush;
    }
    public void SetBrush(EncodedName value)
    {
        this.brush = value;
    }
    public float GetScale()
    {
        return this.scale;
    }
    public void SetScale(float value)
    {
        this.scale = value;
    }
    public void Reset()
    {
        this.textStyle = RenderOptions2.DefaultTextStyle;
        this.brush = RenderOptions2.DefaultBrush;
        this.scale = 5.0f;
    }
}
