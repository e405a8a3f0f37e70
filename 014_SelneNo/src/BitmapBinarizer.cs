/*
 * Reduces each pixel to a yes/no decision by comparing the sum of its blue, green and red bytes
 * with 500. The decisions go to an ArithmeticEncoder over a bytesPerRow × height buffer: one
 * EncodeBit per pixel, preceded by AddRangeToLow when the test passes. ToPackedBytes returns that
 * buffer, and ToBinaryBitmap copies it into a new 1bpp indexed bitmap. Both first pass the source
 * through LockSource, and EncodeRows moves the encoder to each row's own offset before encoding
 * it.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

internal sealed class BitmapBinarizer
{
    public byte[] ToPackedBytes(Bitmap monochromeBitmap)
    {
        byte[] result;
        int bytesPerRow;
        using (BitmapLock temporaryBitmap = LockSource(monochromeBitmap))
        {
            // Rounds the width up to whole bytes: width 10 gives 1 + 1 = 2 bytes, and width 16
            // gives 2 + 0 = 2.
            bytesPerRow = (temporaryBitmap.GetWidth() / 8) + (temporaryBitmap.GetWidth() % 8 > 0 ? 1 : 0);
            byte[] data = EncodeRows(temporaryBitmap, bytesPerRow, false);
            result = data;
        }

        return result;
    }

    public Bitmap ToBinaryBitmap(Bitmap monochromeBitmap)
    {
        Bitmap result;
        using (BitmapLock temporaryBitmap = LockSource(monochromeBitmap))
        {
            result = new Bitmap(monochromeBitmap.Width, monochromeBitmap.Height, PixelFormat.Format1bppIndexed);
            result.SetResolution(monochromeBitmap.HorizontalResolution, monochromeBitmap.VerticalResolution);
            var bitmapData = result.LockBits(
                new Rectangle(0, 0, result.Width, result.Height),
                ImageLockMode.WriteOnly,
                PixelFormat.Format1bppIndexed);
            // Using the locked Stride as the row length places each encoded row where GDI+ expects
            // it, so buffer.Length equals Stride × Height and one Marshal.Copy fills the whole
            // image.
            byte[] buffer = EncodeRows(temporaryBitmap, bitmapData.Stride, true);
            Marshal.Copy(buffer, 0, bitmapData.Scan0, buffer.Length);
            result.UnlockBits(bitmapData);
        }

        return result;
    }

    private byte[] EncodeRows(BitmapDataAccessor temporaryBitmap, int bytesPerRow, bool invertThreshold)
    {
        var buffer = new byte[bytesPerRow * temporaryBitmap.GetHeight()];
        var encoder = new ArithmeticEncoder(buffer);
        for (int im = 0; im < temporaryBitmap.GetHeight(); im++)
        {
            // Each row starts at offset im × bytesPerRow in the buffer rather than continuing from
            // where the previous row ended.
            encoder.SetPosition(im * bytesPerRow);
            EncodeRow(temporaryBitmap, encoder, im, invertThreshold);
        }

        encoder.Flush();
        return buffer;
    }

    private void EncodeRow(BitmapDataAccessor bitmap, ArithmeticEncoder data, int y, bool invertThreshold)
    {
        // 4 and 3 select the branch below; any other value leaves sum at 0 for every pixel.
        int bytesPerPixel = bitmap.GetStride() / bitmap.GetWidth();
        int index = 0;
        byte[] scanline = bitmap.GetRowBytes(y);
        for (int x = 0; x < bitmap.GetWidth(); x++)
        {
            int sum = 0;
            if (bytesPerPixel == 4 || bytesPerPixel == 3)
            {
                // Bytes 0–2 (blue, green, red) of each pixel are summed; byte 3 (alpha) of a
                // 4-byte pixel is skipped.
                sum = scanline[index] + scanline[index + 1] + scanline[index + 2];
                index += bytesPerPixel;
            }

            // A white pixel sums to 765 and passes only the inverted test. A sum of exactly 500
            // passes neither test. A pixel skipped by the format check keeps sum 0, so it passes
            // only the non-inverted test.
            if (invertThreshold ? sum > 500 : sum < 500)
            {
                data.AddRangeToLow();
            }

            data.EncodeBit();
        }
    }

    private static BitmapLock LockSource(Bitmap source)
    {
        Bitmap bitmap = source;
        // 32bpp ARGB, and 24bpp RGB at least 4 pixels wide, are used directly. Any other image is
        // redrawn onto a new 32bpp ARGB bitmap at the same resolution.
        if (source.PixelFormat != PixelFormat.Format32bppArgb)
        {
            // GDI+ pads 24bpp rows to a multiple of 4 bytes, so stride / width is 4 for widths 1
            // to 3 (width 3: 12 / 3) and 3 from width 4 on (width 5: 16 / 5). Narrow 24bpp images
            // are therefore redrawn as 32bpp.
            if (source.PixelFormat != PixelFormat.Format24bppRgb || source.Width < 4)
            {
                bitmap = new Bitmap(source.Width, source.Height, PixelFormat.Format32bppArgb);
                bitmap.SetResolution(source.HorizontalResolution, source.VerticalResolution);
                using (Graphics graphics = ImageDataReader.tuw(bitmap))
                {
                    graphics.DrawImageUnscaled(source, 0, 0);
                }
            }
        }

        // The flag is true only when LockSource created a redrawn copy, not when the caller's own
        // bitmap is used.
        return new BitmapLock(bitmap, bitmap != source && bitmap != null);
    }
}
