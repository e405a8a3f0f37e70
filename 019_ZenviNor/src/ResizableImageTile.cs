/*
 * Holds one 8-bit-per-pixel tile at a grid column and row, with a buffer of width times height
 * bytes. It refills that buffer by bilinear resampling of a source image into the tile's size.
 */
using System;
using ZenviNor;

[StringValue]
internal sealed class ResizableImageTile
{
    private int column;
    private int row;
    private byte[] pixels;
    private Rectangle bounds;

    public ResizableImageTile(int column, int row, int width, int height)
    {
        this.column = column;
        this.row = row;
        SetBounds(new Rectangle(0, 0, width, height));
        SetPixels(new byte[GetBounds().Width * GetBounds().Height]);
    }

    public byte[] GetPixels()
    {
        return pixels;
    }

    public void SetPixels(byte[] value)
    {
        pixels = value;
    }

    public Rectangle GetBounds()
    {
        return bounds;
    }

    private void SetBounds(Rectangle value)
    {
        bounds = value;
    }

    private byte[] ResizeBilinear(byte[] source, int sourceWidth, int sourceHeight, int targetWidth, int targetHeight)
    {
        var result = new byte[targetWidth * targetHeight];
        // Scaling by (source - 1) / target keeps imgX + 1 and imgY + 1 inside the source. For
        // example, source width 5 and target width 2 give rx 2, so x 1 samples column 2 with ux 0.
        var rx = (float)(sourceWidth - 1) / (float)targetWidth;
        var ry = (float)(sourceHeight - 1) / (float)targetHeight;
        var position = 0;
        for (var y = 0; y < targetHeight; y++)
        {
            for (var x = 0; x < targetWidth; x++)
            {
                var imgX = (int)(rx * x);
                var imgY = (int)(ry * y);
                var ux = rx * x - imgX;
                var uy = ry * y - imgY;
                var index = imgY * sourceWidth + imgX;
                // Each of the four neighbours is shifted by -0.5, weighted, then shifted back. The
                // weights sum to 1, so the result equals a plain weighted average of the
                // neighbours.
                var val = (source[index] / 255.0 - 0.5f) * (1 - ux) * (1 - uy)
                          + (source[index + 1] / 255.0 - 0.5f) * ux * (1 - uy)
                          + (source[index + sourceWidth] / 255.0 - 0.5f) * uy * (1 - ux)
                          + (source[index + sourceWidth + 1] / 255.0 - 0.5f) * (ux * uy);
                // The result is clamped to 0..255 and truncated toward zero by the byte cast.
                result[position++] = (byte)Math.Max(0.0, Math.Min(255.0, (val + 0.5f) * 255));
            }
        }

        return result;
    }

    public void Resize(Rectangle sourceBounds, byte[] source)
    {
        // Only the width and height of sourceBounds are used; its X and Y are ignored.
        SetPixels(ResizeBilinear(source, sourceBounds.Width, sourceBounds.Height, GetBounds().Width, GetBounds().Height));
    }
}
