/*
 * Holds rasterization options in five fields: source, target, quality and two flags. Each field
 * has a getter and setter pair that does no checking, so nulls and default values pass through
 * unchanged. The smoothing and blending flags start false until they are set.
 */
using ZenviNor.ImageOptions;

internal sealed class RasterStyleOptions : DecoderState5, IConversionOptions
{
    private EntityFlags3 source;

    private IndentState target;

    private RasterizationQualityValue quality;

    private bool smoothing;

    private bool blending;

    public EntityFlags3 GetSource()
    {
        return this.source;
    }

    public void SetSource(EntityFlags3 dataLayout)
    {
        this.source = dataLayout;
    }

    public IndentState GetTarget()
    {
        return this.target;
    }

    public void SetTarget(IndentState stateRuntime)
    {
        this.target = stateRuntime;
    }

    public RasterizationQualityValue GetQuality()
    {
        return this.quality;
    }

    public void SetQuality(RasterizationQualityValue textQuality)
    {
        this.quality = textQuality;
    }

    public bool GetSmoothing()
    {
        return this.smoothing;
    }

    /// <summary>
    /// The parameter is stored in smoothing whatever its name says; the same holds for the other
    /// setters.
    /// </summary>
    public void SetSmoothing(bool textAsShapes)
    {
        this.smoothing = textAsShapes;
    }

    public bool GetBlending()
    {
        return this.blending;
    }

    public void SetBlending(bool renderVisibilityShrink)
    {
        this.blending = renderVisibilityShrink;
    }
}
