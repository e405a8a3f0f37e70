/*
 * Reads and writes a device-independent bitmap stored inside a WMF record. An instance holds the
 * record's start and size, plus the offset and length of the header-and-colors section and of the
 * pixel section, all counted from the record start. ReadBitmap uses these to parse the bitmap or
 * to skip to the record's end. For writing, ComputeLayout works out the aligned offsets and
 * lengths that WriteBitmap then consumes, so it must be called first for the same bitmap.
 */
using System;
using System.IO;
using SelneNo.GarmenixBuilder.Dib;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfDibRecord
{
    private readonly int offBmi;
    private readonly int cbBmi;
    private readonly WmfColorUsageEnum colorUsage;
    private readonly int offBits;
    private readonly int cbBits;
    private readonly long baseOffset;
    private readonly int recordSize;

    public WmfDibRecord(long baseOffset, int recordSize, int offBmi, int cbBmi, int offBits, int cbBits, WmfColorUsageEnum colorUsage)
    {
        this.baseOffset = baseOffset;
        this.recordSize = recordSize;
        this.cbBmi = cbBmi;
        this.offBmi = offBmi;
        this.offBits = offBits;
        this.cbBits = cbBits;
        this.colorUsage = colorUsage;
    }

    public WmfDeviceIndependentBitmap ReadBitmap(BinaryReader reader)
    {
        // A positive remainder means unread record bytes exist. A negative one means the reader
        // has already passed the record's end, which is an error. Zero falls through and returns
        // null.
        if ((this.baseOffset + this.recordSize - reader.BaseStream.Position) > 0)
        {
            if (this.cbBmi > 0)
            {
                return this.GetBitmapInternal(reader);
            }

            long bytesRemain = (this.baseOffset + this.recordSize) - reader.BaseStream.Position;
            // Seeking by the remainder from the current position lands exactly on baseOffset +
            // recordSize, so the next record is read from its start.
            reader.BaseStream.Seek(bytesRemain, SeekOrigin.Current);
        }
        else if ((this.baseOffset + this.recordSize - reader.BaseStream.Position) < 0)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.EmfException("error in parsing dibBitarray");
        }

        return null;
    }

    /// <summary>
    /// Calculates alignment for the DIB bitmap.
    /// </summary>
    /// <param name="pos">Position in the input stream.</param>
    /// <param name="value">Bitmap attributes.</param>
    /// <param name="offBmi">Computed alignment for bitmap attributes.</param>
    /// <param name="cbBmi">Length of the bitmap attributes.</param>
    /// <param name="offBits">Computed alignment for bitmap data.</param>
    /// <param name="cbBits">Length of bitmap data.(in bytes)</param>
    public static void ComputeLayout(int pos, WmfDeviceIndependentBitmap value, out int offBmi, out int cbBmi, out int offBits, out int cbBits)
    {
        if (value == null)
        {
            offBmi = 0;
            cbBmi = 0;
            offBits = 0;
            cbBits = 0;
            return;
        }

        // Header, colors and pixel data must be populated before they can be measured below,
        // either from the image stream or from the cached image.
        if (value.CachedImage == null)
        {
            Stream cachedImage = WmfBitmapConverter.GetImageStream(value, false);
            WmfBitmapConverter.ParseImageData(value, cachedImage);
        }
        else
        {
            WmfBitmapConverter.LoadCachedImage(value);
        }

        offBmi = pos + BinaryHelpers.GetPadding(pos, 4);
        // The section's length is the header size plus the color table, so a 40-byte header with
        // 16 color bytes gives cbBmi 56.
        cbBmi = value.Header.HeaderSize;
        if (value.ColorsData != null)
        {
            cbBmi += value.ColorsData.Length;
        }

        int end = offBmi + cbBmi;

        // 4 bytes aligment
        offBits = end + BinaryHelpers.GetPadding(end, 4);
        cbBits = value.AData.Length;
    }

    public static void WriteBitmap(BinaryWriter writer, WmfDeviceIndependentBitmap dibBitmap, int offBmi, int offBits)
    {
        if (dibBitmap == null)
        {
            return;
        }

        // This turns the target offset into a count of pad bytes, so the header starts at stream
        // position offBmi − 8. For example, offBmi 40 with the writer at 20 gives 12 pad bytes and
        // a header at 32.
        offBmi -= 8 + (int)writer.BaseStream.Position; // 8 bytes - value itself
        BinaryHelpers.WritePadding(writer, offBmi);
        if (dibBitmap.Header is WmfBitmapInfoHeader infoHeader)
        {
            WmfBitmapInfoHeader bmi = infoHeader;
            writer.Write(bmi.HeaderSize);
            writer.Write(bmi.Width);
            writer.Write(bmi.Height);
            writer.Write(bmi.Planes);
            writer.Write((short)bmi.BitCount);
            writer.Write((int)bmi.Compression);
            // The image-size field is filled from the pixel data's length, not from the header's
            // own ImageSize.
            writer.Write(dibBitmap.AData.Length);
            writer.Write(bmi.XPelsPerMeter);
            writer.Write(bmi.YPelsPerMeter);
            writer.Write(bmi.ColorUsed);
            writer.Write(bmi.ColorImportant);
        }
        else if (dibBitmap.Header is WmfBitmapCoreHeader coreHeader)
        {
            WmfBitmapCoreHeader bmc = coreHeader;
            writer.Write(bmc.HeaderSize);
            writer.Write(bmc.Width);
            writer.Write(bmc.Height);
            writer.Write(bmc.Planes);
            // Writes the core bit count as a short, two bytes, after the short fields.
            writer.Write((short)bmc.BitCount);
        }
        else
        {
            // Only info and core headers can be written.
            throw new ArgumentException("Unsupported BitmapHeader", nameof(dibBitmap));
        }

        if (dibBitmap.ColorsData != null)
        {
            writer.Write(dibBitmap.ColorsData, 0, dibBitmap.ColorsData.Length);
        }

        // This is the same conversion as for offBmi, done after the header and colors are written
        // so the position counts them.
        offBits -= 8 + (int)writer.BaseStream.Position; // 8 bytes - value itself
        BinaryHelpers.WritePadding(writer, offBits);
        if (dibBitmap.AData != null)
        {
            writer.Write(dibBitmap.AData, 0, dibBitmap.AData.Length);
        }
    }

    private bool IsInsideRecord(int offset, int count)
    {
        // The sum is widened to long so large values can't overflow. Each section must end within
        // recordSize, measured from the record start.
        return offset >= 0 && count >= 0 && (long)offset + count <= this.recordSize;
    }

    private WmfDeviceIndependentBitmap GetBitmapInternal(BinaryReader reader)
    {
        // Both sections are validated before any seek, so a bad offset throws instead of reading
        // outside the record.
        if (!this.IsInsideRecord(this.offBmi, this.cbBmi) || !this.IsInsideRecord(this.offBits, this.cbBits))
        {
            throw new SelneNo.CoreExceptions.ImageFormats.EmfException("error in parsing dibBitarray");
        }

        reader.BaseStream.Seek(this.baseOffset + this.offBmi, SeekOrigin.Begin);
        WmfBitmapBaseHeader bmi;
        WmfBitmapCoreHeader bmc;

        int headerSize = reader.ReadInt32();
        // A 12-byte header selects the core layout with 16-bit fields. Any other size is parsed as
        // the longer info header with 32-bit width and height.
        if (headerSize == 12)
        {
            bmc = new WmfBitmapCoreHeader();
            bmc.HeaderSize = headerSize;
            bmc.Width = reader.ReadInt16();
            bmc.Height = reader.ReadInt16();
            bmc.Planes = reader.ReadInt16();
            bmc.BitCount = (DibBitCount)reader.ReadInt16();

            bmi = bmc;
        }
        else
        {
            WmfBitmapInfoHeader bmih = new WmfBitmapInfoHeader();
            bmih.HeaderSize = headerSize;
            bmih.Width = reader.ReadInt32();
            bmih.Height = reader.ReadInt32();
            bmih.Planes = reader.ReadInt16();
            bmih.BitCount = (DibBitCount)reader.ReadInt16();
            bmih.Compression = (WmfCompression)reader.ReadInt32();
            bmih.ImageSize = reader.ReadInt32();
            bmih.XPelsPerMeter = reader.ReadInt32();
            bmih.YPelsPerMeter = reader.ReadInt32();
            bmih.ColorUsed = reader.ReadInt32();
            bmih.ColorImportant = reader.ReadInt32();

            bmi = bmih;
        }

        byte[] colorData = null;
        // These are the bytes of the section left after the header. For example, cbBmi 48 after a
        // 40-byte info header leaves 8.
        int colorCount = this.cbBmi - (int)(reader.BaseStream.Position - this.baseOffset - this.offBmi);

        // Fewer than 4 leftover bytes means no color table is read, and colorData stays null.
        if (colorCount > 3)
        {
            int elementToRead;
            switch (this.colorUsage)
            {
                case WmfColorUsageEnum.DIB_RGB_COLORS:
                    // The count is rounded down to whole entries: multiples of 4 for RGB colors
                    // and of 2 for palette indices, so 10 leftover bytes read 8 or 10. Any other
                    // usage reads zero bytes.
                    elementToRead = colorCount & ~(sizeof(int) - 1);
                    break;
                case WmfColorUsageEnum.DIB_PAL_COLORS:
                    elementToRead = colorCount & ~(sizeof(short) - 1);
                    break;
                default:
                    elementToRead = 0;
                    break;
            }

            colorData = reader.ReadBytes(elementToRead);
        }

        // read image data from offset specified at the BMI record
        // usually same as stream current position
        reader.BaseStream.Seek(this.baseOffset + this.offBits, SeekOrigin.Begin);

        // BinaryReader.ReadBytes returns fewer bytes if the stream ends early.
        byte[] imgData = reader.ReadBytes(this.cbBits);

        WmfDeviceIndependentBitmap res = new WmfDeviceIndependentBitmap()
        {
            Header = bmi,
            ColorsData = colorData,
            AData = imgData
        };

        return res;
    }
}
