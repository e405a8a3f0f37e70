/*
 * Converts a wrapped Bitmap2 into a stream of packed 3-byte pixels. ToRgb24Stream copies the
 * source into a temporary 32bpp bitmap through cvfz and reads that copy's pixel buffer. It writes
 * one row at a time from a pooled buffer, and the pixel buffer and temporary bitmap are released
 * on every exit path.
 */
using System;
using System.Drawing.Imaging;
using System.IO;

internal sealed class BitmapStreamSource : BitmapSourceBase
{
    private readonly Bitmap2 bitmap;

    public BitmapStreamSource(Bitmap2 ppt)
    {
        bitmap = ppt;
    }

    internal Bitmap2 GetBitmap()
    {
        return bitmap;
    }

    internal Stream ToRgb24Stream()
    {
        MemoryStream stream = new MemoryStream();
        Bitmap2 rgbBitmap = new Bitmap2(GetBitmap().cbow(), GetBitmap().cbox(), GetBitmap().cboy(), GetBitmap().cboz(), PixelFormat.Format32bppRgb);
        try
        {
            // Pixels are read from this 32bpp copy, not from the source bitmap.
            GetBitmap().cvfz(GetBitmap().cvgf(), rgbBitmap, rgbBitmap.cvgf());
            PixelBuffer pixels = null;
            try
            {
                pixels = rgbBitmap.cvgm();
                int width = GetBitmap().cbow();
                int height = GetBitmap().cbox();
                // Three bytes per pixel with no row padding, so a 4-pixel-wide image gives 12-byte
                // rows and the stream holds width*height*3 bytes.
                int rowSize = width * 3;
                using (PooledArray<byte> row = PooledArray<byte>.Rent(rowSize))
                {
                    for (int y = 0; y < height; y++)
                    {
                        int index = 0;
                        for (int x = 0; x < width; x++)
                        {
                            int pixel = y * width + x;
                            // The pixel index y*width+x treats the buffer as exactly width pixels
                            // per row.
                            row.GetBuffer()[index++] = pixels.dmjg(pixel);
                            row.GetBuffer()[index++] = pixels.dmji(pixel);
                            row.GetBuffer()[index++] = pixels.dmjh(pixel);
                        }
                        stream.Write(row.GetBuffer(), 0, rowSize);
                    }
                    // The MemoryStream comes back positioned at its end, so a reader must rewind
                    // it first.
                    return stream;
                }
            }
            finally
            {
                if (pixels != null)
                    pixels.dmjf();
            }
        }
        finally
        {
            ((IDisposable)rgbBitmap).Dispose();
        }
    }
}
