/// <summary>
/// Turns a colour image into one bit per pixel. ReadPixels gets 24- or 32-bit rows, converting
/// other formats first. PackRows then feeds one threshold decision per pixel into an
/// ArithmeticEncoder over a fresh byte array, one row per stride. GetPackedBitmap returns those
/// bytes, while ConvertToBitonal writes them into a new 1bpp image with the source resolution.
/// </summary>
internal sealed class BitmapPacker
{
    /// <summary>
    /// Binarizes the specified image
    /// </summary>
    /// <returns>Packed 1bpp pixel rows.</returns>
    public byte[] GetPackedBitmap(RasterImage3 src)
    {
        RowBuffer img = ReadPixels(src);
        // Rounds the width up to whole bytes: 10 pixels give 1 + 1 = 2 bytes per row.
        int w = img.GetWidth() / 8;
        if ((img.GetWidth() % 8) > 0)
            w++;
        return PackRows(img, w, false);
    }

    /// <summary>
    /// Binarizes the specified source image.
    /// </summary>
    /// <param name="src">The source image.</param>
    public RasterImage3 ConvertToBitonal(RasterImage3 src)
    {
        RowBuffer img = ReadPixels(src);
        RasterImage3 dest = new RasterImage3(src.GetWidth(), src.GetHeight(), PixelFormat3.Format1bppIndexed);
        dest.SetResolution(src.GetDpiX(), src.GetDpiY());

        IndexRecord2 lbc = dest.LockBits(new IntRectangle(0, 0, dest.GetWidth(), dest.GetHeight()), LockMode.WRITE, PixelFormat3.Format1bppIndexed);

        // ThirdIndex of the lock record serves as the row stride, and invert is set so the
        // threshold test is flipped compared with GetPackedBitmap.
        byte[] data = PackRows(img, lbc.ThirdIndex(), true);
        System.Runtime.InteropServices.Marshal.Copy(data, 0, lbc.Handle(), data.Length);
        dest.UnlockBits(lbc);

        return dest;
    }

    private byte[] PackRows(RowBuffer img, int stride, bool invert)
    {
        byte[] res = new byte[stride * img.GetHeight()];

        ArithmeticEncoder s = new ArithmeticEncoder(res);

        for (int y = 0; y < img.GetHeight(); y++)
        {
            // Each row restarts at y * stride, so rows line up with the stride even when the width
            // is not a multiple of 8.
            s.SetPosition(y * stride);
            PackRow(img, s, y, invert);
        }
        s.Flush();

        return res;
    }

    private void PackRow(RowBuffer img, ArithmeticEncoder s, int y, bool invert)
    {
        // Bytes per pixel derived from the stride; e.g. 10 pixels at 24 bits with a stride of 32
        // give 32 / 10 = 3. Any result other than 3 or 4 leaves ave at 0.
        int cpp = img.GetStride() / img.GetWidth();
        int o = 0;

        img.CopyRow(y);
        for (int x = 0; x < img.GetWidth(); x++)
        {

            int ave = 0;

            if (cpp == 4)
            {
                // Skips byte 3 (alpha) of each four-byte pixel and sums the three colour channels,
                // which gives a range of 0 to 765.
                ave = img.GetRowBytes()[o + 0] + img.GetRowBytes()[o + 1] + img.GetRowBytes()[o + 2];
                o += 4;
            }
            else if (cpp == 3)
            {
                ave = img.GetRowBytes()[o + 0] + img.GetRowBytes()[o + 1] + img.GetRowBytes()[o + 2];
                o += 3;
            }

            // Without invert, sums below 500 take the AddRangeToLow call; with invert, sums above
            // 500 do; a sum of exactly 500 takes neither.
            if (invert ? ave > 500 : ave < 500)
                s.AddRangeToLow();
            s.EncodeBit();
        }
    }

    private static RowBuffer ReadPixels(RasterImage3 src)
    {
        RasterImage3 source = null;
        try
        {
            if (src.GetHandle() != PixelFormat3.Format32bppArgb && src.GetHandle() != PixelFormat3.Format24bppRgb)
            {
                RasterImage3 newImg = new RasterImage3(src.GetWidth(), src.GetHeight(), PixelFormat3.Format32bppArgb);
                source = newImg;
                source.SetResolution(src.GetDpiX(), src.GetDpiY());
                using (RenderBridge g = ImageFormatDetector.CreateRenderer(source))
                    g.Copy(src, 0, 0);
            }
            else
                source = src;

            IndexRecord2 lbc = source.LockBits(new IntRectangle(0, 0, source.GetWidth(), source.GetHeight()), LockMode.READ_ONLY, source.GetHandle());
            RowBuffer img = new RowBuffer(lbc);
            source.UnlockBits(lbc);

            return img;
        }
        finally
        {
            // Only the temporary 32-bit copy is disposed; the caller's image stays open.
            if (!ReferenceEquals(source, src) && source != null)
                source.Dispose();
        }
    }
}
