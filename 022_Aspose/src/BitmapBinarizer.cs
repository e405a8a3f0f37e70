using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

/// <summary>
/// Converts bitmaps to one bit per pixel data.
/// </summary>
internal sealed class BitmapBinarizer
{
    /// <summary>
    /// Defines whether bits are set for light pixels instead of dark ones.
    /// </summary>
    private bool lightPixelsSet;

    /// <summary>
    /// Initializes a new instance of the <see cref="BitmapBinarizer"/> class.
    /// </summary>
    public BitmapBinarizer()
    {
    }

    /// <summary>
    /// Packs the bitmap into one bit per pixel rows.
    /// </summary>
    /// <param name="bitmap">The bitmap.</param>
    /// <returns>The packed bytes.</returns>
    public byte[] ToPackedBytes(Bitmap bitmap)
    {
        this.lightPixelsSet = false;
        PixelBuffer3 pixels = ReadPixels(bitmap);
        // Rounds the width up to whole bytes; for example 17 pixels need 3 bytes.
        int rowBytes = (pixels.GetWidth() / 8) + (pixels.GetWidth() % 8 > 0 ? 1 : 0);
        return this.PackRows(pixels, rowBytes);
    }

    /// <summary>
    /// Creates a one bit per pixel bitmap from the bitmap.
    /// </summary>
    /// <param name="bitmap">The bitmap.</param>
    /// <returns>The binarized bitmap.</returns>
    public Bitmap Binarize(Bitmap bitmap)
    {
        // Sets light pixels in the result; ToPackedBytes clears the flag again.
        this.lightPixelsSet = true;
        PixelBuffer3 pixels = ReadPixels(bitmap);
        Bitmap result = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format1bppIndexed);
        result.SetResolution(bitmap.HorizontalResolution, bitmap.VerticalResolution);
        BitmapData data = result.LockBits(new Rectangle(0, 0, result.Width, result.Height), ImageLockMode.WriteOnly, PixelFormat.Format1bppIndexed);
        // Rows are packed with the bitmap stride so the bytes match the locked layout and can be
        // copied in one block.
        byte[] packed = this.PackRows(pixels, data.Stride);
        Marshal.Copy(packed, 0, data.Scan0, packed.Length);
        result.UnlockBits(data);
        return result;
    }

    /// <summary>
    /// Packs all rows of the pixel buffer.
    /// </summary>
    /// <param name="pixels">The pixel buffer.</param>
    /// <param name="rowBytes">The length of a packed row in bytes.</param>
    /// <returns>The packed bytes.</returns>
    private byte[] PackRows(PixelBuffer3 pixels, int rowBytes)
    {
        int size = rowBytes * pixels.GetHeight();
        byte[] data = new byte[size];
        BitWriter4 writer = new BitWriter4(data);
        for (int row = 0; row < pixels.GetHeight(); row++)
        {
            int offset = row * pixels.GetStride();
            // Each row starts on its own byte boundary; spare bits at the end of a row stay zero.
            writer.SetPosition(row * rowBytes);
            this.PackRow(pixels, writer, offset);
        }

        writer.Flush();
        return data;
    }

    /// <summary>
    /// Packs a single row of the pixel buffer.
    /// </summary>
    /// <param name="pixels">The pixel buffer.</param>
    /// <param name="writer">The bit writer.</param>
    /// <param name="offset">The offset of the row in the pixel buffer.</param>
    private void PackRow(PixelBuffer3 pixels, BitWriter4 writer, int offset)
    {
        for (int x = 0; x < pixels.GetWidth(); x++)
        {
            // Adds bytes 0 to 2 (blue, green, red) of each four-byte pixel, skipping alpha; the sum
            // ranges from 0 to 765.
            int sum = pixels.GetPixels()[offset] + pixels.GetPixels()[offset + 1] + pixels.GetPixels()[offset + 2];
            // 500 is the threshold; a sum of exactly 500 is never set in either mode.
            bool isSet = this.lightPixelsSet ? sum > 500 : sum < 500;
            if (isSet)
            {
                writer.Accumulate();
            }

            // The bit position moves on for every pixel, set or not, so columns stay aligned.
            writer.ShiftBit();
            offset += 4;
        }
    }

    /// <summary>
    /// Reads the 32 bit ARGB pixels of the bitmap.
    /// </summary>
    /// <param name="bitmap">The bitmap.</param>
    /// <returns>The pixel buffer.</returns>
    private static PixelBuffer3 ReadPixels(Bitmap bitmap)
    {
        Bitmap converted = null;
        try
        {
            // Other formats are drawn onto a new 32-bit ARGB bitmap so every pixel is four bytes.
            if (bitmap.PixelFormat != PixelFormat.Format32bppArgb)
            {
                converted = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format32bppArgb);
                converted.SetResolution(bitmap.HorizontalResolution, bitmap.VerticalResolution);
                using (Graphics graphics = ImageFileHelper.CreateGraphics(converted))
                {
                    graphics.DrawImageUnscaled(bitmap, 0, 0);
                }
            }
            else
            {
                converted = bitmap;
            }

            BitmapData data = converted.LockBits(new Rectangle(0, 0, converted.Width, converted.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            PixelBuffer3 pixels = new PixelBuffer3(data);
            converted.UnlockBits(data);
            return pixels;
        }
        finally
        {
            // Only the converted copy is disposed; the caller's bitmap is left alive.
            if (!ReferenceEquals(converted, bitmap) && converted != null)
            {
                converted.Dispose();
            }
        }
    }
}
