/*
 * Copies a locked bitmap's pixel memory into a managed byte array so pixels can be read and
 * changed by index. Commit copies the array back and unlocks the bitmap. Each pixel is addressed
 * as four bytes in blue, green, red, alpha order, so pixel i's alpha sits at byte 4*i+3.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

/// <summary>
/// Wrapper for bitmap data upon bytes
/// </summary>
internal sealed class BitmapPixelBuffer
{
    private readonly Bitmap bitmap;
    private readonly BitmapData data;
    private readonly byte[] bytes;

    internal BitmapPixelBuffer(Bitmap bitmap, BitmapData data)
    {
        this.bitmap = bitmap;
        this.data = data;
        // Stride*Height covers every row, including any stride padding, and this is the same span
        // that Commit writes back.
        this.bytes = new byte[this.data.Stride * this.data.Height];
        Marshal.Copy(this.data.Scan0, this.bytes, 0, this.bytes.Length);
    }

    /// <summary>
    /// The write-back has to happen before UnlockBits, because it targets the locked memory at
    /// Scan0.
    /// </summary>
    public void Commit()
    {
        Marshal.Copy(this.bytes, 0, this.data.Scan0, this.bytes.Length);
        this.bitmap.UnlockBits(this.data);
    }

    public int GetPixelCount()
    {
        return this.data.Width * this.data.Height;
    }

    public byte[] GetPixels()
    {
        // This returns the live array, not a copy, so changes made through it reach the bitmap on
        // Commit.
        return this.bytes;
    }

    public int GetLength()
    {
        return this.bytes.Length;
    }

    public byte GetAlpha(int i)
    {
        return this.bytes[i * 4 + 3];
    }

    public void SetAlpha(int i, byte A)
    {
        this.bytes[i * 4 + 3] = A;
    }

    public byte GetRed(int i)
    {
        return this.bytes[i * 4 + 2];
    }

    public byte GetGreen(int i)
    {
        return this.bytes[i * 4 + 1];
    }

    public byte GetBlue(int i)
    {
        return this.bytes[i * 4];
    }

    public void SetPixel(int i, byte A, byte R, byte G, byte B)
    {
        i *= 4;
        this.bytes[i + 3] = A;
        this.bytes[i + 2] = R;
        this.bytes[i + 1] = G;
        this.bytes[i] = B;
    }
}
