/*
 * Converts colors to SkiaSharp form, mirrors bitmaps in place and encodes them to bytes;
 * ToImageBytes lets ChooseEncodedFormat pick PNG or JPEG, checking NeedsLosslessFormat before a
 * pixel-count threshold.
 */
using System;
using System.IO;
using SkiaSharp;
using ZenbeMex.Drawing;

internal static class SkiaImageExtensions
{
    public static SKColor ToSKColor(this ue color)
    {
        // Each value is cast to byte and passed as red, green, blue and alpha; the unchecked cast
        // keeps only the low eight bits.
        return new SKColor((byte)color.JK(), (byte)color.GK(), (byte)color.ZK(), (byte)color.oK());
    }

    public static byte[] ToImageBytes(this SKBitmap bitmap, bool forcePng)
    {
        MemoryStream memoryStream = new MemoryStream();
        try
        {
            SKEncodedImageFormat encodedFormat = ChooseEncodedFormat(bitmap, forcePng);
            // Quality 100 is the highest setting for JPEG output.
            bitmap.Encode(memoryStream, encodedFormat, 100);
            return memoryStream.ToArray();
        }
        finally
        {
            ((IDisposable)memoryStream).Dispose();
        }
    }

    public static void ApplyFlip(this SKBitmap bitmap, FlipOrientation orientation)
    {
        if (orientation == FlipOrientation.None)
        {
            return;
        }

        SKCanvas canvas = new SKCanvas(bitmap);
        try
        {
            if ((orientation & FlipOrientation.Horizontal) == FlipOrientation.Horizontal)
            {
                // Translating by the width then scaling x by -1 maps column x to width minus x, so
                // x=10 on a 100-wide bitmap lands at 90.
                canvas.Translate((float)bitmap.Width, 0f);
                canvas.Scale(-1f, 1f);
                canvas.DrawBitmap(bitmap, 0f, 0f, SKSamplingOptions.Default);
            }

            if ((orientation & FlipOrientation.Vertical) == FlipOrientation.Vertical)
            {
                // Clearing the horizontal transform first keeps the vertical flip from stacking on
                // top of it.
                canvas.ResetMatrix();
                canvas.Translate(0f, (float)bitmap.Height);
                canvas.Scale(1f, -1f);
                canvas.DrawBitmap(bitmap, 0f, 0f, SKSamplingOptions.Default);
            }
        }
        finally
        {
            ((IDisposable)canvas).Dispose();
        }
    }

    private static SKEncodedImageFormat ChooseEncodedFormat(SKBitmap bitmap, bool forcePng)
    {
        if (forcePng || NeedsLosslessFormat(bitmap))
        {
            return SKEncodedImageFormat.Png;
        }

        // A 600x400 bitmap (240000 pixels) stays PNG; 601x400 becomes JPEG.
        if (bitmap.Width * bitmap.Height > 240000)
        {
            return SKEncodedImageFormat.Jpeg;
        }

        return SKEncodedImageFormat.Png;
    }

    private static bool NeedsLosslessFormat(SKBitmap bitmap)
    {
        if (bitmap.GetPixel(0, 0) == SKColor.Empty)
        {
            return true;
        }

        // Only Opaque or Unknown alpha types can reach the JPEG branch.
        return bitmap.AlphaType == SKAlphaType.Unpremul ||
               bitmap.AlphaType == SKAlphaType.Premul;
    }
}
