/*
 * Dissolve blending that, on each call, picks either the background or the opaque foreground at
 * random. The generator is seeded with 42, so every new instance repeats the same sequence, and
 * results depend on the order of calls.
 */
using Aspose.PSD.FileFormats.Core.Blending;
using System;

internal sealed class DissolveBlend : BlendModeBase {
    private Random random;
    public DissolveBlend() : base(BlendMode.Dissolve) {
        random = new Random(42);
    }
    public override byte Blend(byte background, byte foreground, byte opacity, byte backgroundAlpha, byte foregroundAlpha) {
        return jsb(background, foreground, backgroundAlpha, foregroundAlpha, opacity);
    }
    /// <summary>
    /// The foreground wins when a sample in 0..255 falls below coverage × 256. Alpha 255 at opacity
    /// 255 gives a threshold of 256 and always wins; alpha 128 at opacity 255 gives 128, so about
    /// half the calls.
    /// </summary>
    public override int Blend(int background, int foreground, byte opacity) {
        if (opacity == 0) {
            return background;
        }
        byte alpha = (byte)((uint)foreground >> 24);
        if (alpha == 0) {
            return background;
        }
        float alphaFactor = alpha / 255f;
        float opacityFactor = opacity / 255f;
        float coverage = alphaFactor * opacityFactor;
        int threshold = (int)(coverage * 256f);
        int sample = random.Next(0, 256);
        if (sample >= threshold) {
            return background;
        }
        // Alpha is forced to 255 and base.Blend runs at opacity 255, so partial coverage shows
        // only in how often this branch is taken.
        int opaque = ((foreground & 0xFFFFFF) | -16777216);
        return base.Blend(background, opaque, 255);
    }
}
