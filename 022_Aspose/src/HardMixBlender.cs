/*
 * Blends one channel byte in hard-mix fashion. It computes an intermediate value (vividLight) from
 * backdrop and source and rounds it to a byte, then snaps it to 0 below 128 or to 255 otherwise.
 * Compose receives that snapped value along with the alpha and opacity inputs.
 */
using System;
using Aspose.PSD.FileFormats.Core.Blending;

internal sealed class HardMixBlender : BlendModeBase
{
    public HardMixBlender() : base(BlendMode.HardMix)
    {
    }

    public override byte Blend(byte backdrop, byte source, byte alpha, byte backdropAlpha, byte opacity)
    {
        int doubled;
        double value;
        if (source < 128)
        {
            // In the lower half, value = 1 - (255 - backdrop) / (2 × source), clamped to 0..1. For
            // example, source 64 and backdrop 200 give 1 - 55/128 ≈ 0.57, which is 145, so the
            // result is 255. Source 0 skips the division and yields 0.
            doubled = source * 2;
            if (doubled == 0)
            {
                value = 0d;
            }
            else
            {
                value = 1d - (255d - backdrop) / doubled;
                if (value < 0d)
                {
                    value = 0d;
                }
                else if (value > 1d)
                {
                    value = 1d;
                }
            }
        }
        else
        {
            // In the upper half, value = backdrop / (255 - 2 × (source - 128)). For example,
            // source 200 and backdrop 50 give 50/111 ≈ 0.45, which is 115, so the result is 0.
            // Source 255 (doubled 254) is forced to 1, so it yields 255 even for backdrop 0.
            doubled = 2 * (source - 128);
            if (doubled == 254)
            {
                value = 1d;
            }
            else
            {
                value = backdrop / (255d - doubled);
                if (value > 1d)
                {
                    value = 1d;
                }
                else if (value < 0d)
                {
                    value = 0d;
                }
            }
        }

        byte vividLight = (byte)Math.Round(value * 255d);
        byte result = vividLight < 128 ? (byte)0 : (byte)255;
        return Compose(backdrop, result, backdropAlpha, opacity, alpha);
    }
}
