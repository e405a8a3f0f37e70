/*
 * Luminosity blend: the destination's RGB, given the source alpha, is brightness-adjusted to the
 * source pixel's luminance and then blended by the base class.
 */
using Aspose.PSD.FileFormats.Core.Blending;
internal sealed class LuminosityBlend : BlendModeBase {
public LuminosityBlend() : base(BlendMode.Luminosity) {
}

public override byte BlendChannel(byte destination, byte source, byte opacity, byte destinationAlpha, byte sourceAlpha) {
return jsb(destination, source, destinationAlpha, sourceAlpha, opacity);
}

public override int BlendPixel(int destination, int source, byte opacity) {
byte sourceAlpha = (byte)(source >> 24);
// A fully transparent source or zero opacity returns the destination untouched.
if (sourceAlpha == 0 || opacity == 0) {
return destination;
}
float luminance = ColorMath2.LuminanceFromArgb(source);
int rgb = destination & 0xffffff;
int combined = (sourceAlpha << 24) | rgb;
int adjusted = ColorMath2.AdjustBrightness(combined, luminance);
return base.BlendPixel(destination, adjusted, opacity);
}
}
