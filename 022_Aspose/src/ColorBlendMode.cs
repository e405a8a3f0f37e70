using Aspose.PSD.FileFormats.Core.Blending;

/// <summary>
/// Represents a <see cref="BlendModeBase"/> based implementation that uses the Color mode.
/// </summary>
internal sealed class ColorBlendMode : BlendModeBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ColorBlendMode"/> class.
    /// </summary>
    public ColorBlendMode()
        : base(BlendMode.Color)
    {
    }

    /// <summary>
    /// Evaluate the blending mode expression.
    /// </summary>
    /// <param name="backdrop">The backdrop color band sample.</param>
    /// <param name="source">The source color band sample.</param>
    /// <param name="mask">Defines if the paint should be visible or not.</param>
    /// <param name="backdropAlpha">The alpha channel of the backdrop color.</param>
    /// <param name="sourceAlpha">The alpha channel of the source color.</param>
    /// <returns> The pixel sample after the mode expression is applied.</returns>
    public override byte Blend(byte backdrop, byte source, byte mask, byte backdropAlpha, byte sourceAlpha)
    {
        // The mask is passed last here, in a different position than in this method's own
        // parameters.
        return this.PreMultipliedBlend(backdrop, source, backdropAlpha, sourceAlpha, mask);
    }

    /// <summary>Evaluate the blending mode expression.</summary>
    /// <param name="backdrop">The backdrop color band sample.</param>
    /// <param name="source">The source color band sample.</param>
    /// <param name="sourceAlpha">The alpha channel of the source color.</param>
    /// <returns> The pixel sample after the mode expression is applied.</returns>
    public override int Blend(int backdrop, int source, byte sourceAlpha)
    {
        // A zero source sample leaves the backdrop as it is.
        if (source != 0)
        {
            // The backdrop luminance is kept and the source supplies the colour, which is the
            // point of the Color mode.
            float luminance = ColorMath2.LuminanceFromArgb(backdrop);
            int m = ColorMath2.AdjustBrightness(source, luminance);

            return base.Blend(backdrop, m, sourceAlpha);
        }

        return backdrop;
    }
}
