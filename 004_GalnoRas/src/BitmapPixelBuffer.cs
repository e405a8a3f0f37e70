/*
 * Copies a locked bitmap's pixel memory into a managed byte array, lets callers read and write
 * each pixel as a 4-byte group ordered blue, green, red, alpha, and copies the array back to the
 * bitmap on commit.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

[MetadataAttribute ( "Manual porting by design." )]
internal sealed class BitmapPixelBuffer
{
    private readonly Bitmap bitmap;
    private readonly BitmapData bitmapData;
    private readonly byte[] pixels;
    internal BitmapPixelBuffer ( Bitmap bitmap, BitmapData bitmapData )
    {
        this.bitmap = bitmap;
        this.bitmapData = bitmapData;

        // The buffer holds stride × height bytes, so row padding is copied as well; the index
        // helpers address pixel i at bytes i*4 to i*4+3 (pixel 5 has blue at 20 and alpha at 23),
        // which lines up with rows only when stride equals width × 4.
        pixels = new byte[this.bitmapData.Stride * this.bitmapData.Height];
        Marshal.Copy ( this.bitmapData.Scan0, pixels, 0, pixels.Length );
    }

    public void CommitPixels ( )
    {
        Marshal.Copy ( pixels, 0, bitmapData.Scan0, pixels.Length );
        bitmap.UnlockBits ( bitmapData );
    }

    /// <summary>
    /// Counts pixels (width × height), not bytes in the buffer.
    /// </summary>
    public int GetPixelCount ( )
    {
        return bitmapData.Width * bitmapData.Height;
    }

    /// <summary>
    /// Returns the live array, so changes made through it are what CommitPixels writes back.
    /// </summary>
    public byte[] GetPixelBytes ( )
    {
        return pixels;
    }

    public byte GetAlpha ( int i )
    {
        return pixels[i * 4 + 3];
    }

    public void SetAlpha ( int i, byte alpha )
    {
        pixels[i * 4 + 3] = alpha;
    }

    public byte GetRed ( int i )
    {
        return pixels[i * 4 + 2];
    }

    public byte GetGreen ( int i )
    {
        return pixels[i * 4 + 1];
    }

    public byte GetBlue ( int i )
    {
        return pixels[i * 4];
    }

    public void SetPixel ( int i, byte alpha, byte red, byte green, byte blue )
    {
        i *= 4;
        pixels[i + 3] = alpha;
        pixels[i + 2] = red;
        pixels[i + 1] = green;
        pixels[i] = blue;
    }
}
