/// <summary>
/// Wraps an IDrawingSettings and exposes each of its values through a getter that calls straight
/// through on every call, caching nothing. A change in the settings object therefore shows up on
/// the next call.
/// </summary>
internal sealed class SourceForwarder
{
    /// <summary>
    /// The reference is stored without a null check, so a null passed to the constructor only fails
    /// when a getter is first called.
    /// </summary>
    private readonly IDrawingSettings settings;

    internal SourceForwarder(IDrawingSettings settings)
    {
        this.settings = settings;
    }

    /// <summary>
    /// Getter names do not follow the member they read. This one returns Palette, GetCountValue
    /// returns FrameIndex, GetCofValue returns Settings and GetWtzValue returns Bounds.
    /// </summary>
    public ColorMode8 GetTtfValue()
    {
        return settings.Palette();
    }

    public int GetCountValue()
    {
        return settings.FrameIndex();
    }

    public ImageHeader3 GetCofValue()
    {
        return settings.Settings();
    }

    public IntRectangle GetWtzValue()
    {
        return settings.Bounds();
    }

    public float GetSingleA()
    {
        return settings.ScaleX();
    }

    public float GetSingleB()
    {
        return settings.ScaleY();
    }

    public int GetIntA()
    {
        return settings.Width();
    }

    public int GetIntB()
    {
        return settings.Height();
    }

    public int GetIntC()
    {
        return settings.Padding();
    }

    public int GetIntD()
    {
        return settings.Offset();
    }

    public bool GetFlagA()
    {
        return settings.IsAnimated();
    }

    public bool GetFlagB()
    {
        return settings.HasAlpha();
    }

    public bool GetFlagC()
    {
        return settings.IsIndexed();
    }

    public bool GetFlagD()
    {
        return settings.IsCompressed();
    }

    public bool GetFlagE()
    {
        return settings.IsPremultiplied();
    }

    public bool GetFlagF()
    {
        return settings.IsTiled();
    }

    public bool GetFlagG()
    {
        return settings.IsSupported();
    }

    public bool GetFlagH()
    {
        return settings.HasClip();
    }
}
