/// <summary>
/// Represents a black-and-white threshold effect.
/// </summary>
internal sealed class ThresholdEffect : EffectBase
{
    private readonly ScalarNode threshold;

    public ThresholdEffect(ScalarNode wspr, ColorContext document)
        : base(document)
    {
        threshold = wspr;
    }
    
    /// <summary>
    /// Applies the base processing to the layer and sets the threshold.
    /// </summary>
    public override void ApplyToLayer(ImageEncoder shapeInfo, BlockKind3 context, IPathHolder scale)
    {
        ((IProcessor)ObjectFactory2.CreateWrapper(new DefaultEffectElement(), Context)).Process(shapeInfo, context, scale);
        // The settings threshold is the amount minus 0.01; for example, 0.5 gives 0.49.
        shapeInfo.GetSettings().SetThreshold((float)threshold.GetAmount() - 0.01f);
    }

    /// <summary>
    /// Turns the color white if its luminance reaches the threshold, otherwise black.
    /// The alpha of the color is kept.
    /// </summary>
    public override ColorValue ApplyToColor(ColorValue id, IPathHolder scale)
    {
        // The colour is reduced to its luminance first, so only brightness decides the result.
        ColorValue col = TransformCombiner.Combine(id, TransformFactory.CreateLuminance());

        // The amount is scaled to the 0 to 255 range; for example, 0.4 gives 102.
        int val = MathUtil.Round(255.0 * threshold.GetAmount());

        //at or above the threshold the color becomes white
        if (col.GetLuminance() >= val)
        {
            return new ColorValue(col.GetAlpha(), 255, 255, 255);
        }

        //below the threshold the color becomes black
        return new ColorValue(col.GetAlpha(), 0, 0, 0);
    }

    /// <summary>
    /// Returns the kind of this effect.
    /// </summary>
    public override EffectKind Kind
    {
        get { return EffectKind.Threshold; }
    }
}
