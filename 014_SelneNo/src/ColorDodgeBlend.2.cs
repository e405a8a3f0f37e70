using System;

internal sealed class ColorDodgeBlend : AlphaBlender
{
        public ColorDodgeBlend() : base(BlendMode.ColorDodge)
    {
    }

    /// <summary>
    /// This blend mode brightens the backdrop to reflect the source, dividing the backdrop by the inverted source.
    /// </summary>
    /// <param name="backdrop">The backdrop byte.</param>
    /// <param name="source">The source byte.</param>
    /// <param name="mainAlpha">The main alpha.</param>
    /// <param name="backdropAlpha">The backdrop alpha.</param>
    /// <param name="sourceAlpha">The source alpha.</param>
    /// <returns>
    /// The new color byte.
    /// </returns>
    public override byte BlendChannel(byte backdrop, byte source, byte mainAlpha, byte backdropAlpha, byte sourceAlpha)
    {
        // Prevent dividing by 0
        if (source == byte.MaxValue)
        {
            // With source clamped to 254 the divisor is 1, so any backdrop above 0 saturates to
            // 255 and a backdrop of 0 stays 0.
            source = 254;
        }

        // Calculate as if alpha is always equal to total 255.
        source = (byte)((Math.Min(backdrop / (255.0d - source), 1.0D) * 255));

        // The dodged value is truncated to a byte, e.g. backdrop 10, source 100 gives 10/155*255 ≈
        // 16.
        return ComposeAlpha(backdrop, source, backdropAlpha, sourceAlpha, mainAlpha);
    }
}
