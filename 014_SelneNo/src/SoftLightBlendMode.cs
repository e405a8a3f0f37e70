/*
 * Blends one channel using burn-style math for sources below 128 and dodge-style math otherwise,
 * then mixes the result with the backdrop according to opacity.
 */
using System;

internal sealed class SoftLightBlendMode : AlphaBlender
{
    public SoftLightBlendMode()
        : base(BlendMode.VividLight)
    {
    }

    public override byte BlendChannel(byte backdrop, byte source, byte opacity, byte backdropAlpha, byte sourceAlpha)
    {
        int doubled;
        if (source < 128)
        {
            doubled = source * 2;
            // Source 64 with backdrop 200 gives 1 - 55 / 128 = 0.57, which becomes 145; a zero
            // source gives 0 instead of dividing by zero.
            source = (byte)(doubled == 0 ? 0 : Math.Max(1d - (255d - backdrop) / doubled, 0d) * 255d);
        }
        else
        {
            doubled = 2 * (source - 128);
            // A source of 255 makes doubled equal 254 and always yields 255.
            if (doubled == 254)
            {
                source = 255;
            }
            else
            {
                source = (byte)(Math.Min(backdrop / (255d - doubled), 1d) * 255d);
            }
        }

        double factor = opacity / 255d;
        return (byte)(source * factor + backdrop * (1d - factor));
    }
}
