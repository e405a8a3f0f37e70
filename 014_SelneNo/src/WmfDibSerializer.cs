/*
 * Reads and writes a device-independent bitmap inside a WMF record. ReadDibBitmap uses the leading
 * size to choose the short core header or the longer info header, and works out how many bitmap
 * bytes to expect. It trims that count to what the record still holds, takes the bytes in between
 * as a colour table and then reads the bitmap bytes. WriteDibBitmap writes the header, the colour
 * table and the bitmap bytes back in the same order.
 */
using System;
using SelneNo.GarmenixBuilder.Dib;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Helper class
/// </summary>
internal static class WmfDibSerializer
{
    internal static void ReadDibBitmap(WmfDeviceIndependentBitmap dip, BinaryStreamReader buffer, WmfColorUsageEnum wmfColorUsageEnum, long rcSize)
    {
        int len;

        // copy header
        var dibHeaderSize = buffer.ReadInt32();
        long size = 0;
        switch (dibHeaderSize)
        {
            // A header size of 12 selects 16-bit width and height; every other size is read with
            // 32-bit fields.
            case 12:	// BitmapCoreHeader
                dip.Header = new WmfBitmapCoreHeader
                {
                    HeaderSize = dibHeaderSize,
                    Width = buffer.ReadInt16(),
                    Height = buffer.ReadInt16(),
                    Planes = buffer.ReadInt16(),
                    BitCount = (DibBitCount)(short)buffer.ReadUInt16()
                };
                var header = dip.Header as WmfBitmapCoreHeader;
                size = GetBitmapDataSize(header.Width, header.Planes, (short)header.BitCount, header.Height);
                break;

            default:
                dip.Header = new WmfBitmapInfoHeader
                {
                    HeaderSize = dibHeaderSize,
                    Width = buffer.ReadInt32(),
                    Height = buffer.ReadInt32(),
                    Planes = buffer.ReadInt16(),
                    BitCount = (DibBitCount)(short)buffer.ReadUInt16(),
                    Compression = (WmfCompression)buffer.ReadInt32(),
                    ImageSize = buffer.ReadInt32(),
                    XPelsPerMeter = buffer.ReadInt32(),
                    YPelsPerMeter = buffer.ReadInt32(),
                    ColorUsed = buffer.ReadInt32(),
                    ColorImportant = buffer.ReadInt32()
                };

                var bitmapInfoHeader = dip.Header as WmfBitmapInfoHeader;
                WmfCompression compression = bitmapInfoHeader.Compression;
                switch (compression)
                {
                    // For these compression values the size is computed from the dimensions; for
                    // any other value the header's ImageSize is used.
                    case WmfCompression.BI_RGB:
                    case WmfCompression.BI_BITFIELDS:
                    case WmfCompression.BI_CMYK:
                        size = GetBitmapDataSize(bitmapInfoHeader.Width, bitmapInfoHeader.Planes, (short)bitmapInfoHeader.BitCount, bitmapInfoHeader.Height);
                        break;
                    default:
                        size = bitmapInfoHeader.ImageSize;
                        break;
                }

                break;
        }

        // bitmap data cannot extend past the end of the record
        long available = buffer.GetOffset() + (rcSize * 2) - buffer.GetPosition();
        // Clamps the expected size to between 0 and the bytes left; for example, 5000 expected
        // with 1000 left reads 1000.
        len = (int)Math.Max(0L, Math.Min(size, Math.Max(0L, available)));

        // copy color table
        var colorTableSize = (int)(buffer.GetOffset() + (rcSize * 2) - buffer.GetPosition() - len);
        if (colorTableSize > 3)
        {
            int count;
            switch (wmfColorUsageEnum)
            {
                case WmfColorUsageEnum.DIB_RGB_COLORS:
                    // Rounds down to whole 4-byte entries, so 30 gives 28; palette indices round
                    // down to 2 bytes, and any other usage reads nothing.
                    count = colorTableSize & ~(4 - 1);		// 4 bytes entries
                    break;
                case WmfColorUsageEnum.DIB_PAL_COLORS:
                    count = colorTableSize & ~(2 - 1);		// 2 bytes entries
                    break;
                default:
                    count = 0;
                    break;
            }

            dip.ColorsData = buffer.ReadBytes(count);
        }

        // copy bitmap data
        dip.AData = buffer.ReadBytes(len);
    }

    private static long GetBitmapDataSize(long width, long planes, long bitCount, long height)
    {
        // Rows are padded to 32 bits: a width of 10 at 24 bits per pixel gives 240 bits, which
        // rounds to 256, or 32 bytes per row.
        long stride = ((width * planes * bitCount + 31) & ~31L) >> 3;
        // Height may be negative, so its magnitude is the row count; 5 rows of 32 bytes give 160.
        long rows = Math.Abs(height);
        if (stride <= 0 || rows == 0)
            return 0;
        // Avoids overflow; the caller then cuts long.MaxValue down to the bytes available in the
        // record.
        if (stride > long.MaxValue / rows)
            return long.MaxValue;
        return stride * rows;
    }

    internal static void WriteDibBitmap(WmfDeviceIndependentBitmap dip, WmfWriter writer)
    {
        // A bitmap that has a cached image but no header goes through WmfBitmapConverter first,
        // because the header decides what is written.
        if (dip.Header == null && dip.CachedImage != null)
        {
            WmfBitmapConverter.LoadCachedImage(dip);
        }

        var headerInfo = dip.Header as WmfBitmapInfoHeader;
        if (headerInfo != null)
        {
            var hdr = headerInfo;
            writer.cjgq(hdr.HeaderSize);
            writer.cjgq(hdr.Width);
            writer.cjgq(hdr.Height);
            writer.cjgo(hdr.Planes);
            writer.cjgp((short)hdr.BitCount);
            writer.cjgq((int)hdr.Compression);
            // The size field is the length of AData, or 0 when it is null, rather than the stored
            // ImageSize, so it matches the bytes that follow.
            writer.cjgq(dip.AData?.Length ?? 0);
            writer.cjgq(hdr.XPelsPerMeter);
            writer.cjgq(hdr.YPelsPerMeter);
            writer.cjgq(hdr.ColorUsed);
            writer.cjgq(hdr.ColorImportant);
        }
        else
        {
            var coreHeader = dip.Header as WmfBitmapCoreHeader;
            if (coreHeader != null)
            {
                writer.cjgq(coreHeader.HeaderSize);
                writer.cjgo(coreHeader.Width);
                writer.cjgo(coreHeader.Height);
                writer.cjgo(coreHeader.Planes);
                writer.cjgp((short)coreHeader.BitCount);
            }
            else
            {
                // A missing header, or a header of any other type, is rejected.
                throw new ArgumentException(StringTable.GetString(1522765817));
            }
        }

        // store color table
        if (dip.ColorsData != null)
        {
            writer.cjgw(dip.ColorsData);
        }

        // store image data
        if (dip.AData != null)
        {
            writer.cjgw(dip.AData);
        }
    }
}
