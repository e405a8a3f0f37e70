/*
 * Moves WMF device-independent bitmaps to and from BMP file bytes. GetImageStream returns the
 * cached bytes when present, or else rebuilds a file from the header, color table and pixel data,
 * optionally re-encoding it as PNG on POSIX platforms. ParseImageData and LoadCachedImage go the
 * other way, loading the bytes as a BmpImage to refill the header, color data and pixel bytes.
 */
using System;
using System.IO;

using SelneNo;
using SelneNo.GarmenixBuilder.Dib;
using SelneNo.FileFormats.Bmp;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal static class WmfBitmapConverter
{
    public static Stream GetImageStream(WmfDeviceIndependentBitmap wmfDeviceIndependentBitmap, bool convertToPng)
    {
        if (wmfDeviceIndependentBitmap.CachedImage != null)
            return new MemoryStream(wmfDeviceIndependentBitmap.CachedImage);

        int colorsLength = wmfDeviceIndependentBitmap.ColorsData?.Length ?? 0;
        byte[] colors = wmfDeviceIndependentBitmap.ColorsData;

        int bitCount = (short) wmfDeviceIndependentBitmap.Header.BitCount;
        int paletteLength = (int) Math.Pow(2, bitCount) * 4;
        // Palettes of 8 bits or fewer are padded with zeros or cut to 2^bitCount entries of 4
        // bytes: a BitCount converting to 4 needs 64 bytes, so 40 supplied bytes are kept and 24
        // zeros are added.
        if (bitCount <= 8 && colorsLength != paletteLength)
        {
            byte[] palette = new byte[paletteLength];
            if (colors != null)
                Array.Copy(colors, palette, Math.Min(colorsLength, paletteLength));

            colors = palette;
            colorsLength = paletteLength;
        }

        var wmfStream = new TempFileStream();
        var wmfWriter = new BinaryWriter(wmfStream);

        var fileHeader = new TiffHeader();
        // Both values follow the layout written below: 14 bytes of file header, the info header,
        // the color table, then the pixel data. HeaderSize 40, 1024 color bytes and 10000 pixel
        // bytes give 11078 and 1078.
        fileHeader.FirstIfdOffset2(14 + wmfDeviceIndependentBitmap.Header.HeaderSize + colorsLength +
                                   wmfDeviceIndependentBitmap.AData.Length);
        fileHeader.Checksum2(14 + wmfDeviceIndependentBitmap.Header.HeaderSize + colorsLength);
        fileHeader.Write(wmfWriter);

        wmfDeviceIndependentBitmap.Header.pmm(wmfWriter);

        if (colorsLength > 0)
        {
            wmfWriter.Write(colors);
        }

        wmfWriter.Write(wmfDeviceIndependentBitmap.AData);

        // Conversion is tried only with convertToPng set, on a POSIX platform, and when a color
        // table was written.
        if (convertToPng && PlatformFlags2.IsPosixPlatform() && colorsLength > 0)
        {
            wmfStream.Position = 0;
            Stream formattedStream = ConvertToPng(wmfStream);
            formattedStream.Position = 0;
            // ConvertToPng may return its input, which then has to stay open for the caller.
            if (!ReferenceEquals(formattedStream, wmfStream))
            {
                wmfStream.Dispose();
            }

            return formattedStream;
        }

        wmfStream.Position = 0;
        return wmfStream;
    }

    private static Stream ConvertToPng(Stream source)
    {
        using (RasterImage tmpImg = (RasterImage) Image.Load(source))
        {
            int[] pixels = tmpImg.LoadArgb32Pixels(tmpImg.Bounds);
            foreach (int pixel in pixels)
            {
                // Any pixel with nonzero alpha keeps the original stream; PNG is produced only
                // when every pixel has alpha 0.
                if (((pixel >> 24) & 0xFF) > 0)
                    return source;
            }

            var res = ImageExport.ToMemoryStream(tmpImg, tmpImg.Bounds, System.Drawing.Imaging.ImageFormat.Png);
            res.Position = 0;
            return res;
        }
    }

    public static void LoadCachedImage(WmfDeviceIndependentBitmap wmfDeviceIndependentBitmap)
    {
        var stream = new MemoryStream(wmfDeviceIndependentBitmap.CachedImage);
        try
        {
            ParseImageData(wmfDeviceIndependentBitmap, stream);
        }
        finally
        {
            // Disposed even when parsing throws.
            stream.Dispose();
        }
    }

    public static void ParseImageData(WmfDeviceIndependentBitmap wmfDeviceIndependentBitmap, Stream stream)
    {
        stream.Seek(0, SeekOrigin.Begin);
        int size = 0;
        using (BmpImage bmpImage = (BmpImage) Image.Load(stream))
        {
            wmfDeviceIndependentBitmap.Header = CreateInfoHeader(bmpImage);
            // Bit-field masks keep their top byte; palette entries get it zeroed.
            if (bmpImage.Compression == BitmapCompression.Bitfields ||
                bmpImage.Compression == BitmapCompression.AlphaBitfields)
            {
                wmfDeviceIndependentBitmap.ColorsData = ToColorBytes(bmpImage.BitmapInfoHeader.ExtraBitMasks, false);
                size += wmfDeviceIndependentBitmap.ColorsData.Length;
            }
            else if (bmpImage.Palette != null)
            {
                wmfDeviceIndependentBitmap.ColorsData = ToColorBytes(bmpImage.Palette.Argb32Entries, true);
                size += wmfDeviceIndependentBitmap.ColorsData.Length;
            }
        }

        // Pixel bytes start after the 14-byte file header, the info header and the color bytes
        // counted above, and run to the end of the stream.
        stream.Seek(14 + wmfDeviceIndependentBitmap.Header.HeaderSize + size, SeekOrigin.Begin);
        var data = new byte[stream.Length - stream.Position];
        stream.Read(data, 0, data.Length);
        wmfDeviceIndependentBitmap.AData = data;
    }

    private static WmfBitmapInfoHeader CreateInfoHeader(BmpImage bmpImage)
    {
        return new WmfBitmapInfoHeader
        {
            BitCount = MapBitCount(bmpImage.BitmapInfoHeader.BitsPerPixel),
            ColorImportant = (int) bmpImage.BitmapInfoHeader.BitmapColorsImportant,
            ColorUsed = (int) bmpImage.BitmapInfoHeader.BitmapColorsUsed,
            Compression = (WmfCompression) bmpImage.BitmapInfoHeader.BitmapCompression,
            Height = bmpImage.Height,
            Width = bmpImage.Width,
            ImageSize = (int) bmpImage.BitmapInfoHeader.BitmapImageSize,
            Planes = 1,
            HeaderSize = (int) bmpImage.BitmapInfoHeader.HeaderSize,
            XPelsPerMeter = bmpImage.BitmapInfoHeader.BitmapXPelsPerMeter,
            YPelsPerMeter = bmpImage.BitmapInfoHeader.BitmapYPelsPerMeter
        };
    }

    /// <summary>
    /// Each int is written low byte first, so 0x80FF2010 becomes 10, 20, FF and then 80, or 00 when
    /// clearAlpha is set.
    /// </summary>
    private static byte[] ToColorBytes(int[] values, bool clearAlpha)
    {
        byte[] ret = new byte[values.Length * 4];
        int index = 0;
        for (var valueIndex = 0; valueIndex < values.Length; valueIndex++)
        {
            ret[index++] = (byte) values[valueIndex];
            ret[index++] = (byte) (values[valueIndex] >> 8);
            ret[index++] = (byte) (values[valueIndex] >> 16);
            ret[index++] = clearAlpha ? (byte) 0 : (byte) ((values[valueIndex] >> 24) & 0xFF);
        }

        return ret;
    }

    public static DibBitCount MapBitCount(int bitsPerPixel)
    {
        switch (bitsPerPixel)
        {
            case 1:
                return DibBitCount.Bitcount1;
            case 4:
                return DibBitCount.Bitcount2;
            case 8:
                return DibBitCount.Bitcount3;
            case 16:
                return DibBitCount.Bitcount4;
            case 24:
                return DibBitCount.Bitcount5;
            // Any other bit depth, 32 included, maps to Bitcount6.
            default:
                return DibBitCount.Bitcount6;
        }
    }
}
