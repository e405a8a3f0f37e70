/*
 * Converts between decoded pixel buffers and bitmaps. CreateBitmap picks a pixel format from the
 * decoder's channel count, gives one-channel images a gray palette, then copies the decoder buffer
 * into the bitmap's locked bits through WithLockedBits. ExtractPixelBytes reads the pixel bytes
 * and strips each row's padding, assuming a stride aligned to four bytes. SaveToBmpStream encodes
 * a bitmap as BMP into a stream that is rewound for reading.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

internal static partial class BitmapConverter
{
    public static Bitmap CreateBitmap(PixelDecoder decoder)
    {
        // A null decoder and a decoder whose buffer is null are rejected with the same exception.
        if (decoder == null || decoder.GetBuffer() == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522695101));
        }

        var channels = decoder.GetChannelCount();
        Bitmap bitmap;
        // One channel maps to 8bpp indexed, three to 24bpp RGB and four to 32bpp ARGB. Any other
        // count throws, and the message appends the decoder's bits per sample rather than the
        // channel count.
        switch (channels)
        {
            case 1:
                bitmap = new Bitmap(decoder.GetWidth(), decoder.GetHeight(), PixelFormat.Format8bppIndexed);
                FillGrayscalePalette(bitmap);
                break;
            case 3:
                bitmap = new Bitmap(decoder.GetWidth(), decoder.GetHeight(), PixelFormat.Format24bppRgb);
                break;
            case 4:
                bitmap = new Bitmap(decoder.GetWidth(), decoder.GetHeight(), PixelFormat.Format32bppArgb);
                break;
            default:
                throw new InvalidOperationException(StringTable.GetString(1522695085) + decoder.GetBitsPerSample().ToString());
        }
        // The whole buffer is copied byte for byte from Scan0, so its layout must already match
        // the locked rows, including any row padding.
        WritePixels(bitmap, ImageLockMode.ReadWrite, decoder.GetBuffer());
        return bitmap;
    }

    private static void FillGrayscalePalette(Bitmap bitmap)
    {
        // Bitmap.Palette hands back a copy, so the edited entries only take effect once the
        // palette is assigned back at the end.
        var palette = bitmap.Palette;
        for (var index = 0; index < palette.Entries.Length; index++)
        {
            // Entry i becomes the gray (i, i, i), so entry 128 is (128, 128, 128).
            palette.Entries[index] = Color.FromArgb(index, index, index);
        }
        bitmap.Palette = palette;
    }

    public static Stream SaveToBmpStream(Bitmap bitmap)
    {
        if (bitmap == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522694756));
        }

        var stream = new ChunkedMemoryStream(32 * 1024);
        bitmap.Save(stream, ImageFormat.Bmp);
        // Rewound so the caller reads the BMP data from its first byte.
        stream.Position = 0;
        return stream;
    }

    /// <summary>
    /// Converts bitmap to byte array based in it format
    /// </summary>
    public static byte[] ExtractPixelBytes(Bitmap bitmap)
    {
        if (bitmap == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522694738));
        }

        return RemoveRowPadding(ReadPixelBytes(bitmap), GetBytesPerPixel(bitmap), bitmap.Size);
    }

    public static int GetBytesPerPixel(Bitmap bitmap)
    {
        if (bitmap == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522694727));
        }

        return GetBytesPerPixel(bitmap.PixelFormat);
    }

    private static void WritePixels(Bitmap bitmap, ImageLockMode lockMode, byte[] pixels)
    {
        WithLockedBits(bitmap, lockMode, data =>
        {
            WritePixels(data, pixels);
            return true;
        });
    }

    private static void WritePixels(BitmapData data, byte[] pixels)
    {
        // Copies exactly pixels.Length bytes starting at Scan0, with no per-row handling.
        Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
    }

    private static byte[] ReadPixelBytes(BitmapData data)
    {
        // Stride times Height includes row padding. For example, a stride of 16 and a height of 10
        // gives 160 bytes.
        var bytes = new byte[data.Stride * data.Height];
        Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
        return bytes;
    }

    /// <summary>
    /// Read bitmap data
    /// </summary>
    private static T WithLockedBits<T>(Bitmap bitmap, ImageLockMode lockMode, Selector<BitmapData, T> selector)
    {
        // Locks the full bitmap in its own pixel format and unlocks it after the selector returns.
        // The selector's result is passed back to the caller.
        var bounds = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
        var data = bitmap.LockBits(bounds, lockMode, bitmap.PixelFormat);
        var result = selector.Invoke(data);
        bitmap.UnlockBits(data);
        return result;
    }

    internal static int AlignToFourBytes(int value)
    {
        // Rounds up to a multiple of four: 13 becomes 16, 16 stays 16, 1 becomes 4 and 0 stays 0.
        return (value + 4 - 1) / 4 * 4;
    }

    private static int GetBytesPerPixel(PixelFormat format)
    {
        // Bits per pixel are divided by 8 with integer division, so 24bpp gives 3, 32bpp gives 4,
        // 8bpp gives 1 and formats under 8 bits give 0.
        return Image.GetPixelFormatSize(format) / 8;
    }

    private static byte[] RemoveRowPadding(byte[] source, int bytesPerPixel, Size size)
    {
        // A 5-pixel row at 3 bytes per pixel has 15 useful bytes. Its padded stride is
        // AlignToFourBytes(15) = 16, so one byte per row is dropped.
        var rowLength = size.Width * bytesPerPixel;
        var result = new byte[rowLength * size.Height];
        var stride = AlignToFourBytes(rowLength);
        for (var row = 0; row < size.Height; row++)
        {
            // Row r is read from offset r × stride in the source and written to r × rowLength in
            // the result, packing the rows end to end.
            Array.Copy(source, row * stride, result, row * rowLength, rowLength);
        }

        return result;
    }
}
