/// <summary>
/// Composites 16-bit-per-channel ARGB pixels onto the background colour held in n, t and c, then
/// passes them to the next step.
/// </summary>
internal sealed class BackgroundBlender : BlendBase, IArrayFilter, CopyStepBase
{
    public BackgroundBlender(int transparency, CopyStepBase extendedWiteValueDecoder) : base(transparency, extendedWiteValueDecoder)
    {
    }

    public void Blend(IntRect region, long[] pixels, PackedPoint start, PackedPoint end)
    {
        // When bay or v is zero, blending is skipped and the pixels are forwarded unchanged.
        if (bay != 0 && v != 0)
        {
            for (var i = 0; i < pixels.Length; i++)
            {
                var pixel = pixels[i];
                var alpha = (pixel >> 48) & 65535L;
                if (alpha == 65535)
                {
                    continue;
                }

                var red = (pixel >> 32) & 65535L;
                var green = (pixel >> 16) & 65535L;
                var blue = pixel & 65535L;
                if (alpha == 0L)
                {
                    red = n;
                    green = t;
                    blue = c;
                }
                else
                {
                    // Each channel is a linear mix. With alpha 32768, red 65535 and background red
                    // 0, the result is 32768.
                    red = ((red * alpha) / 65535 + (n * (65535 - alpha) / 65535));
                    green = ((green * alpha) / 65535 + (t * (65535 - alpha) / 65535));
                    blue = ((blue * alpha) / 65535 + (c * (65535 - alpha) / 65535));
                }

                // The constant fills the top 16 bits, so every blended pixel leaves fully opaque.
                pixels[i] = -281474976710656L | (red << 32) | (green << 16) | blue;
            }
        }

        // A following IArrayFilter receives the pixels directly. Otherwise Dispatcher.d handles
        // them.
        if (d() is IArrayFilter next)
        {
            next.Blend(region, pixels, start, end);
        }
        else
        {
            Dispatcher.d(this, region, pixels, start, end);
        }
    }
}
