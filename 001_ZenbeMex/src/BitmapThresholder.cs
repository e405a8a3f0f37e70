/// <summary>
/// Converts an 8-bit indexed bitmap into a 1-bit indexed bitmap of the same size and resolution by
/// comparing each source byte with a threshold. ConvertTo1bpp copies the locked source bytes into a
/// working array and walks it row by row. For each pixel, ThresholdPixel writes one target bit and
/// passes the rounding error to the subclass's ProcessPixel. The position and geometry fields are
/// set during conversion, so ProcessPixel can read where it is and how rows are laid out, and one
/// instance cannot run two conversions at the same time.
/// </summary>
internal abstract class BitmapThresholder
{
    /// <summary>
    /// Current pixel position and source geometry; LockSource and the loops in ConvertTo1bpp set
    /// these, and they are meaningful only while a conversion runs.
    /// </summary>
    protected int column;
    protected int row;
    protected int width;
    protected int height;
    protected int stride;
    protected int bytesPerPixel;
    protected abstract void ProcessPixel(int error, byte[] pixels, int index);

    private byte threshold = 128;

    protected BitmapThresholder()
    {
    }

    public System.Drawing.Bitmap ConvertTo1bpp(System.Drawing.Bitmap source)
    {
        CheckPixelFormat(source.PixelFormat);
        byte[] sourcePixels;
        int sourceIndex;
        System.Drawing.Bitmap bitmap;
        System.Drawing.Imaging.BitmapData bitmapData = LockSource(source);
        sourcePixels = new byte[bitmapData.Height * bitmapData.Stride];
        System.Runtime.InteropServices.Marshal.Copy(bitmapData.Scan0, sourcePixels, 0, sourcePixels.Length);
        bitmap = new System.Drawing.Bitmap(source.Width, source.Height, System.Drawing.Imaging.PixelFormat.Format1bppIndexed);
        bitmap.SetResolution(source.HorizontalResolution, source.VerticalResolution);
        System.Drawing.Imaging.BitmapData bitmapData2 = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.WriteOnly, bitmap.PixelFormat);
        byte[] targetBits = new byte[height * bitmapData2.Stride];
        BitStreamWriter2 writer = new BitStreamWriter2(targetBits);
        sourceIndex = 0;
        // Source rows are padded out to stride bytes, and each pixel takes one byte. For example,
        // with width 10 and stride 12, the 2 trailing bytes are skipped after each row.
        int rowPadding = stride - width;
        for (row = 0; row < height; row++)
        {
            // Target rows are padded to their own stride, so the writer is moved to each row start
            // rather than writing the bits as one continuous run.
            writer.SeekTo(row * bitmapData2.Stride);
            for (column = 0; column < width; column++)
            {
                ThresholdPixel(sourcePixels, writer, sourceIndex);
                sourceIndex++;
            }
            sourceIndex += rowPadding;
        }

        UnlockAndCopy(source, bitmapData, bitmap, bitmapData2, targetBits);
        return bitmap;
    }

    private static void CheckPixelFormat(System.Drawing.Imaging.PixelFormat pixelFormat)
    {
        if (pixelFormat == System.Drawing.Imaging.PixelFormat.Format8bppIndexed)
        {
            return;
        }

        throw new System.InvalidOperationException(StringTable.cgza(1247142823));
    }

    private System.Drawing.Imaging.BitmapData LockSource(System.Drawing.Bitmap source)
    {
        System.Drawing.Imaging.BitmapData bitmapData = source.LockBits(new System.Drawing.Rectangle(0, 0, source.Width, source.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, source.PixelFormat);
        width = bitmapData.Width;
        height = bitmapData.Height;
        stride = bitmapData.Stride;
        bytesPerPixel = System.Drawing.Image.GetPixelFormatSize(source.PixelFormat) / 8;
        return bitmapData;
    }

    private void ThresholdPixel(byte[] pixels, BitStreamWriter2 writer, int index)
    {
        int value = pixels[index];
        int error;
        if (value >= threshold)
        {
            pixels[index] = 255;
            // The error is the original value minus the value written. With threshold 128, value
            // 200 becomes 255 with error -55, and value 100 becomes 0 with error 100.
            error = value - 255;
        }
        else
        {
            pixels[index] = 0;
            error = value;
        }

        // Only pixels set to 255 set a bit; other pixels keep the 0 from the freshly allocated
        // array. The writer advances in both cases.
        if (pixels[index] == 255)
        {
            writer.SetBit();
        }

        writer.NextBit();
        ProcessPixel(error, pixels, index);
    }

    private static void UnlockAndCopy(System.Drawing.Bitmap source, System.Drawing.Imaging.BitmapData sourceData, System.Drawing.Bitmap target, System.Drawing.Imaging.BitmapData targetData, byte[] targetBits)
    {
        // The finished bits must be copied into the target's locked buffer before the target is
        // unlocked.
        source.UnlockBits(sourceData);
        System.Runtime.InteropServices.Marshal.Copy(targetBits, 0, targetData.Scan0, targetBits.Length);
        target.UnlockBits(targetData);
    }

    public byte GetThreshold()
    {
        return threshold;
    }

    public void SetThreshold(byte value)
    {
        threshold = value;
    }
}
