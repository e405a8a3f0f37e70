/*
 * Turns a pixel buffer into a System.Drawing bitmap, and turns a bitmap back into a BMP stream or
 * a packed byte array. CreateBitmap picks a pixel format from the channel count, gives
 * single-channel images a grey palette, and then copies the buffer into the bitmap's pixel memory.
 * ToByteArray takes the raw bytes from ania and removes the padding at the end of each row.
 * LockAndApply locks the whole image, runs a callback on the locked data, and then unlocks it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

internal static partial class BitmapConverter
{
    // Converts DIB data to a Bitmap
    public static Bitmap CreateBitmap(PixelDataReader a)
    {
        if (a == null || a.GetBuffer() == null)
        {
            throw new ArgumentNullException("dibSection.bars");
        }

        // A channel count of 1 gives 8-bit indexed with a grey palette, 3 gives 24-bit RGB, and 4
        // gives 32-bit ARGB; any other count throws below.
        int channels = a.GetChannels();
        Bitmap bmp;
        switch (channels)
        {
            case 1:
                bmp = new Bitmap(a.GetColumns(), a.GetDepth(), PixelFormat.Format8bppIndexed);
                ApplyGrayscalePalette(bmp);
                break;
            case 3:
                bmp = new Bitmap(a.GetColumns(), a.GetDepth(), PixelFormat.Format24bppRgb);
                break;
            case 4:
                bmp = new Bitmap(a.GetColumns(), a.GetDepth(), PixelFormat.Format32bppArgb);
                break;
            default:
                throw new InvalidOperationException("Invalud DIB section format: " + a.GetPlaneCount());
        }

        WritePixels(bmp, ImageLockMode.ReadWrite, a.GetBuffer());
        return bmp;
    }

    private static void ApplyGrayscalePalette(Bitmap a)
    {
        ColorPalette cp = a.Palette;
        for (int i = 0; i < cp.Entries.Length; i++)
        {
            // Entry i becomes grey (i, i, i), so a pixel byte is its own brightness: byte 128 is
            // shown as RGB(128, 128, 128).
            cp.Entries[i] = Color.FromArgb(i, i, i);
        }

        // The Palette getter returns a copy, so the edited entries only take effect once the copy
        // is assigned back here.
        a.Palette = cp;
    }

    // Gets a bitmap data stream
    public static System.IO.Stream ToBmpStream(Bitmap a)
    {
        if (a == null)
        {
            throw new ArgumentNullException("bitmap");
        }
        System.IO.Stream ms = new ChunkedMemoryStream(32768);
        a.Save(ms, ImageFormat.Bmp);
        // Moves back to the start so the caller reads from the BMP header and not from the end,
        // where Save left the stream.
        ms.Position = 0;
        return ms;
    }

    // Gets a bitmap raw data
    public static byte[] ToByteArray(Bitmap a)
    {
        if (a == null)
        {
            throw new ArgumentNullException("b");
        }
        byte[] raw = ania(a);
        byte[] data = StripRowPadding(raw, GetBytesPerPixel(a), a.Size);
        return data;
    }

    // Gets the number of bytes per pixel of the bitmap
    public static int GetBytesPerPixel(Bitmap a)
    {
        if (a == null)
        {
            throw new ArgumentNullException("a");
        }

        return GetBytesPerPixel(a.PixelFormat);
    }

    // Allows to apply Bitmap lock bits with lambda
    private static void WritePixels(Bitmap a, ImageLockMode b, byte[] c)
    {
        anie(a, b, data => { WritePixels(data, c); });
    }

    private static void WritePixels(BitmapData a, byte[] b)
    {
        // The whole array is copied to Scan0 in one block with no handling per row, so it must
        // already use the stride of the locked data and be no larger than stride × height.
        Marshal.Copy(b, 0, a.Scan0, b.Length);
    }

    private static byte[] ReadPixels(BitmapData a)
    {
        // The size includes each row's padding, so the result holds stride × height bytes rather
        // than width × bytes-per-pixel × height.
        byte[] data = new byte[a.Stride * a.Height];
        Marshal.Copy(a.Scan0, data, 0, data.Length);
        return data;
    }

    // Allows to apply Bitmap lock bits with lambda
    private static T LockAndApply<T>(Bitmap a, ImageLockMode b, ItemPredicate<BitmapData, T> c)
    {
        Rectangle bounds = new Rectangle(0, 0, a.Width, a.Height);
        BitmapData bitmapData = a.LockBits(bounds, b, a.PixelFormat);
        T res = c(bitmapData);
        a.UnlockBits(bitmapData);
        return res;
    }

    internal static int AlignToFourBytes(int a)
    {
        // Rounds up to a multiple of four: 10 gives (10 + 3) / 4 * 4 = 12, and 12 stays 12.
        return (a + 4 - 1) / 4 * 4;
    }

    private static int GetBytesPerPixel(PixelFormat a)
    {
        // Integer division of bits by 8: 24-bit gives 3 and 32-bit gives 4, while formats under 8
        // bits give 0.
        return Image.GetPixelFormatSize(a) / 8;
    }

    private static byte[] StripRowPadding(byte[] a, int b, Size c)
    {
        int originalRowLength = c.Width * b;
        byte[] rawData = new byte[originalRowLength * c.Height];
        // The source stride is computed from the width with four-byte alignment rather than read
        // from the bitmap. For width 5 at 3 bytes per pixel, each 16-byte source row gives 15
        // bytes to the output.
        int originalStride = AlignToFourBytes(originalRowLength);
        for (int i = 0; i < c.Height; i++)
        {
            Array.Copy(a, i * originalStride, rawData, i * originalRowLength, originalRowLength);
        }

        return rawData;
    }
}
