/// <summary>
/// Color-mode blender. BlendPixel gives the blend color the base pixel's luminance before passing
/// it to the base blend, and BlendChannel forwards to ComposeAlpha with p2 moved to the last
/// argument.
/// </summary>
internal sealed class ScaledPixelFilter : AlphaBlender {

    public ScaledPixelFilter(
        )
        : base(BlendMode.Color) {
    }

    public override byte BlendChannel(byte p0, byte p1, byte p2, byte p3, byte p4) {
        return base.ComposeAlpha((int)p0, (int)p1, (int)p3, (int)p4, (int)p2);
    }

    public override int BlendPixel(int baseColor, int blendColor, byte alpha) {
        int num;
        // A blend color of 0 returns the base color untouched.
        if (blendColor != 0) {
            float luminance = ColorMath2.GetLuminance(baseColor);
            int integer = ColorMath2.SetLuminance(blendColor, luminance);
            num = base.BlendPixel(baseColor, integer, alpha);
        } else {
            num = baseColor;
        }
        return num;
    }
}
