/// <summary>
/// Holds five conversion settings (a source, a target, a rasterization quality, and smoothing and
/// blending switches) behind plain get/set method pairs that satisfy IConversionOptions. Each
/// setter stores its value as given, with no checks or side effects, and each getter returns the
/// last stored value. Settings that were never set keep their field defaults, so smoothing and
/// blending start out false.
/// </summary>
internal sealed class BlockReference : PageSetupState, IConversionOptions
{
    private EntityFlags3 source;
    private IndentState target;
    /// <summary>
    /// Not set in this class, so it holds the enum's default value until SetQuality is called.
    /// </summary>
    private ZenviNor.ImageOptions.RasterizationQualityValue quality;
    private bool smoothing;
    private bool blending;
    [System.Runtime.CompilerServices.SpecialName]
    public EntityFlags3 GetSource()
    {
        return source;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetSource(EntityFlags3 value)
    {
        source = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public IndentState GetTarget()
    {
        return target;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetTarget(IndentState value)
    {
        target = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ZenviNor.ImageOptions.RasterizationQualityValue GetQuality()
    {
        return quality;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetQuality(ZenviNor.ImageOptions.RasterizationQualityValue value)
    {
        quality = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool GetSmoothing()
    {
        return smoothing;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetSmoothing(bool value)
    {
        smoothing = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool GetBlending()
    {
        return blending;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetBlending(bool value)
    {
        blending = value;
    }
}
