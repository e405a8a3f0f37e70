/*
 * Multiplies loaded ARGB pixels in place by an image mask's opacity, then hands the same buffer,
 * rectangle and points to the wrapped loader, so that loader only sees masked pixels.
 */
using System;
using SelneNo.MagicWand.ImageMasks;

/// <summary>
/// Applies the opacity of an image mask to loaded pixels before passing them on
/// </summary>
internal sealed class MaskedPartialLoader : SelneNo.IPartialArgb32PixelLoader
{
    private readonly IImageMask _mask;
    private readonly SelneNo.IPartialArgb32PixelLoader _innerLoader;

    public MaskedPartialLoader(IImageMask mask, SelneNo.IPartialArgb32PixelLoader innerLoader)
    {
        _mask = mask;
        _innerLoader = innerLoader;
    }

    public void Process(SelneNo.Rectangle pixelsRectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end)
    {
        var index = 0;
        var maskWidth = _mask.Width;
        var maskHeight = _mask.Height;
        // The pixels array is read as one row-major block covering pixelsRectangle, so index
        // advances once per pixel; coordinates beyond the mask's width or height are cleared to
        // zero.
        for (var y = pixelsRectangle.Top; y < pixelsRectangle.Bottom; y++)
        {
            for (var x = pixelsRectangle.Left; x < pixelsRectangle.Right; x++)
            {
                if (y < maskHeight && x < maskWidth)
                {
                    pixels[index] = ApplyOpacity(_mask.GetByteOpacity(x, y), pixels[index]);
                }
                else
                {
                    pixels[index] = 0;
                }

                index++;
            }
        }

        _innerLoader.Process(pixelsRectangle, pixels, start, end);
    }

    private static int ApplyOpacity(byte opacity, int argb)
    {
        if (opacity == 0)
        {
            return 0;
        }

        // A pixel with zero alpha, such as 0x00RRGGBB, becomes 0 whatever the opacity.
        if ((uint)argb <= 0x00FFFFFFu)
        {
            return 0;
        }

        if ((uint)argb >= 0xFF000000u)
        {
            // A fully opaque pixel takes the mask opacity as its alpha.
            return argb & 0x00FFFFFF | opacity << 24;
        }

        // A partly transparent pixel keeps the lower of its alpha and the opacity, e.g. alpha 0x80
        // with opacity 0xC0 stays 0x80.
        opacity = Math.Min((byte)(argb >> 24), opacity);
        return argb & 0x00FFFFFF | opacity << 24;
    }
}
