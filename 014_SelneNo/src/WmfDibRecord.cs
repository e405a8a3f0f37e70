/*
 * Reads and writes the bitmap part of a WMF record whose offsets and sizes were measured
 * beforehand and passed to the constructor. ReadBitmap compares the reader's position with the
 * expected start of the bits. It then either parses a header, color table and raw bits, or skips
 * ahead. GetBitmapLayout computes 4-byte-aligned offsets and sizes for output, and WriteBitmap
 * emits padding, header, colors, more padding and then the bits.
 */
using System;
using System.IO;
using SelneNo.GarmenixBuilder.Dib;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfDibRecord
{
    #region Fields

    private readonly int aLength;
    private readonly int bitsLength;
    private readonly WmfColorUsageEnum colorUsage;
    private readonly int biStride;
    private readonly int biSize;
    /// <summary>
    /// biStart is an absolute stream offset, and biBitsOffset, biSize and biStride are offsets
    /// added to it. bitsLength and aLength are byte counts.
    /// </summary>
    private readonly long biStart;
    private readonly int biBitsOffset;
    #endregion

    #region Constructors and Destructors

    public WmfDibRecord(long biStart, int biBitsOffset, int biSize, int bitsLength, int biStride, int aLength, WmfColorUsageEnum colorUsage)
    {
        this.biStart = biStart;
        this.biBitsOffset = biBitsOffset;
        this.biSize = biSize;
        this.bitsLength = bitsLength;
        this.biStride = biStride;
        this.aLength = aLength;
        this.colorUsage = colorUsage;
    }
    #endregion

    #region Public Methods and Operators

    public WmfDeviceIndependentBitmap ReadBitmap(BinaryReader reader)
    {
        // This is the gap from the current position to biStart + biBitsOffset. A positive gap
        // means that point is still ahead and a negative one means the reader already passed it. A
        // zero gap returns null without reading.
        int num = (int)(this.biStart + this.biBitsOffset - reader.BaseStream.Position);

        if (num > 0)
        {
            if (this.bitsLength > 0)
            {
                return this.ReadDeviceIndependentBitmap(reader);
            }

            // With no bits declared, the reader skips the gap, so the next read starts at biStart
            // + biBitsOffset.
            reader.BaseStream.Seek(num, SeekOrigin.Current);
        }
        else if (num < 0)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.EmfException("Invalid bitmap image+mask structure");
        }

        return null;
    }

    public static void GetBitmapLayout(int headerLength, WmfDeviceIndependentBitmap bitmap, out int dibOffset, out int dibSize, out int maskOffset, out int maskSize)
    {
        // A null bitmap reports zero offsets and sizes, and WriteBitmap writes nothing for it.
        if (bitmap == null)
        {
            dibOffset = 0;
            dibSize = 0;
            maskOffset = 0;
            maskSize = 0;
            return;
        }

        Stream imageStream;

        // A BMP stream is exported and stored only when the bitmap has no cached image; otherwise
        // the existing one is refreshed. The layout below does not use this stream.
        if (bitmap.CachedImage == null)
        {
            imageStream = BitmapCache.ExportBmpStream(bitmap, false);
            BitmapCache.StoreCachedImage(bitmap, imageStream);
        }
        else
        {
            BitmapCache.RefreshCachedImage(bitmap);
        }

        // The bitmap header starts after headerLength plus the padding AlignmentHelper.GetPadding
        // reports for 4-byte alignment.
        dibOffset = headerLength + AlignmentHelper.GetPadding(headerLength, 4);
        dibSize = bitmap.Header.HeaderSize;

        if (bitmap.ColorsData != null)
        {
            dibSize += bitmap.ColorsData.Length;
        }

        // The bits follow the header and color table, realigned to 4 bytes. maskSize is AData's
        // length, so AData must be non-null here.
        maskOffset = dibOffset + dibSize;
        maskOffset += AlignmentHelper.GetPadding(maskOffset, 4);
        maskSize = bitmap.AData.Length;
    }

    public static void WriteBitmap(BinaryWriter writer, WmfDeviceIndependentBitmap bitmap, int maskOffset, int headerLength)
    {
        if (bitmap == null)
        {
            return;
        }

        // Turns the offset into a gap: the bytes from the current position to maskOffset - 8. With
        // maskOffset 60 and position 48 the gap is 4, so the header starts at 52.
        maskOffset -= 8 + (int)writer.BaseStream.Position;
        AlignmentHelper.WritePadding(writer, maskOffset);
        WmfBitmapInfoHeader bitmapInfoHeader = bitmap.Header as WmfBitmapInfoHeader;

        if (bitmapInfoHeader != null)
        {
            WmfBitmapInfoHeader biHeader = bitmapInfoHeader;
            writer.Write(biHeader.HeaderSize);
            writer.Write(biHeader.Width);
            writer.Write(biHeader.Height);
            writer.Write(biHeader.Planes);
            writer.Write((short)biHeader.BitCount);
            writer.Write((int)biHeader.Compression);
            // The image-size slot receives AData.Length rather than any stored ImageSize, so it
            // matches the bits written at the end.
            writer.Write(bitmap.AData.Length);
            writer.Write(biHeader.XPelsPerMeter);
            writer.Write(biHeader.YPelsPerMeter);
            writer.Write(biHeader.ColorUsed);
            writer.Write(biHeader.ColorImportant);
        }
        else
        {
            WmfBitmapCoreHeader bitmapCoreHeader = bitmap.Header as WmfBitmapCoreHeader;

            if (bitmapCoreHeader != null)
            {
                writer.Write(bitmapCoreHeader.HeaderSize);
                writer.Write(bitmapCoreHeader.Width);
                writer.Write(bitmapCoreHeader.Height);
                writer.Write(bitmapCoreHeader.Planes);
                writer.Write((short)bitmapCoreHeader.BitCount);
            }
            else
            {
                // Only info and core headers can be written. Any other header type is rejected
                // after the leading padding has gone out but before colors or bits are written.
                throw new ArgumentException("Unknown device independent bitmap header", "bitmap");
            }
        }

        if (bitmap.ColorsData != null)
        {
            writer.Write(bitmap.ColorsData, 0, bitmap.ColorsData.Length);
        }

        // The same gap rule applies before the bits: the target position is headerLength - 8.
        headerLength -= 8 + (int)writer.BaseStream.Position;
        AlignmentHelper.WritePadding(writer, headerLength);

        if (bitmap.AData != null)
        {
            writer.Write(bitmap.AData, 0, bitmap.AData.Length);
        }
    }
    #endregion

    #region Methods

    private WmfDeviceIndependentBitmap ReadDeviceIndependentBitmap(BinaryReader reader)
    {
        // The header is read from biStart + biSize, wherever ReadBitmap left the reader.
        reader.BaseStream.Seek(this.biStart + this.biSize, SeekOrigin.Begin);
        int headerSize = reader.ReadInt32();
        WmfBitmapBaseHeader header;

        // A header size of 12 selects the core layout with 16-bit width and height (4+2+2+2+2
        // bytes). Any other value is read as the 40-byte info layout, however large headerSize is.
        if (headerSize == 12)
        {
            WmfBitmapCoreHeader coreHeader = new WmfBitmapCoreHeader();
            coreHeader.HeaderSize = headerSize;
            coreHeader.Width = reader.ReadInt16();
            coreHeader.Height = reader.ReadInt16();
            coreHeader.Planes = reader.ReadInt16();
            coreHeader.BitCount = (DibBitCount)reader.ReadInt16();
            header = coreHeader;
        }
        else
        {
            WmfBitmapInfoHeader infoHeader = new WmfBitmapInfoHeader();
            infoHeader.HeaderSize = headerSize;
            infoHeader.Width = reader.ReadInt32();
            infoHeader.Height = reader.ReadInt32();
            infoHeader.Planes = reader.ReadInt16();
            infoHeader.BitCount = (DibBitCount)reader.ReadInt16();
            infoHeader.Compression = (WmfCompression)reader.ReadInt32();
            infoHeader.ImageSize = reader.ReadInt32();
            infoHeader.XPelsPerMeter = reader.ReadInt32();
            infoHeader.YPelsPerMeter = reader.ReadInt32();
            infoHeader.ColorUsed = reader.ReadInt32();
            infoHeader.ColorImportant = reader.ReadInt32();
            header = infoHeader;
        }

        byte[] colorsData = null;
        // This is the color-table length left in bitsLength after the header just read. For
        // example, bitsLength 1064 minus a 40-byte info header leaves 1024; 3 bytes or fewer leave
        // colorsData null.
        int colorsLengthToRead = this.bitsLength - (int)(reader.BaseStream.Position - (this.biStart + this.biSize));

        if (colorsLengthToRead > 3)
        {
            int len;

            switch (this.colorUsage)
            {
                case WmfColorUsageEnum.DIB_RGB_COLORS:
                    // RGB entries are 4 bytes and palette indices 2 bytes, so the length is
                    // rounded down to a multiple of each: 1026 becomes 1024 for RGB and stays 1026
                    // for palette colors. Any other usage reads 0 bytes and stores an empty array.
                    len = colorsLengthToRead & ~3;
                    break;
                case WmfColorUsageEnum.DIB_PAL_COLORS:
                    len = colorsLengthToRead & ~1;
                    break;
                default:
                    len = 0;
                    break;
            }

            colorsData = reader.ReadBytes(len);
        }

        // The bits are read from biStart + biStride, an independent offset, for aLength bytes.
        // ReadBytes returns fewer bytes if the stream ends first.
        reader.BaseStream.Seek(this.biStart + this.biStride, SeekOrigin.Begin);
        byte[] aData = reader.ReadBytes(this.aLength);
        return new WmfDeviceIndependentBitmap() { Header = header, ColorsData = colorsData, AData = aData };
    }
    #endregion
}
