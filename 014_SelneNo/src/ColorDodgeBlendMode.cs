/// <summary>
/// Color dodge blend: divides top by bottom, scales by 255, caps at 255, then interpolates from top
/// by opacity.
/// </summary>
internal sealed class ColorDodgeBlendMode : AlphaBlender {
    public ColorDodgeBlendMode() : base((BlendMode)1717856630u)
    {
    }

    public override byte BlendChannel(byte top, byte bottom, byte opacity, byte topAlpha, byte bottomAlpha)
    {
        if (bottom == 0)
        {
            // Avoids division by zero.
            bottom++;
        }

        float ratio = System.Math.Min((float)top / (float)bottom * 255f, 255f);
        return LerpChannel((int)top, (int)(byte)ratio, (int)opacity);
    }
}
