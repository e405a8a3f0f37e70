/*
 * Reads bitmap data (a header, a pixel block and a mask block) from a stream region that starts at
 * requestOffset and spans requestCount bytes. ReadEntity reads a header in place, chooses its form
 * by the leading 32-bit value, and splits the rest of the region into pixels, a trailing block
 * sized from the header, and discarded padding. ReadPayload, meant for the full constructor,
 * instead seeks to explicit image and mask offsets inside the region. Every read goes through
 * ReadAvailableBytes, which shortens reads to what the stream still holds. Negative remaining
 * counts raise CorruptDataException.
 */
using System;
using System.IO;

internal sealed class DibImageBlock : EntityReader
{
    /// <summary>
    /// The region's end is requestOffset + requestCount. ReadPayload and ReadEntity both measure
    /// against it.
    /// </summary>
    private readonly long requestOffset;
    private readonly int requestCount;
    /// <summary>
    /// These offsets are relative to requestOffset. The two-argument constructor leaves them all
    /// zero, so ReadPayload then skips to the region's end without reading an image.
    /// </summary>
    private readonly uint imageOffset;
    private readonly uint imageSize;
    private readonly uint maskOffset;
    private readonly uint maskSize;
    private readonly ParameterMode scanPad;

    public DibImageBlock(long a, int b)
    {
        this.requestOffset = a;
        this.requestCount = b;
    }

    internal DibImageBlock(
        long requestOffset,
        int requestCount,
        uint imageOffset,
        uint imageSize,
        uint maskOffset,
        uint maskSize,
        ParameterMode scanPad)
    {
        this.requestOffset = requestOffset;
        this.requestCount = requestCount;
        this.imageOffset = imageOffset;
        this.imageSize = imageSize;
        this.maskOffset = maskOffset;
        this.maskSize = maskSize;
        this.scanPad = scanPad;
    }

    internal ImageBlock ReadPayload(BinaryReader a)
    {
        // Bytes left in the region from the current position; for example, a region at 1000 of
        // length 200 with the stream at 1150 gives 50.
        int num = (int) (this.requestOffset + (long) this.requestCount - a.BaseStream.Position);
        ImageBlock info = (ImageBlock) null;
        // Zero remaining returns null without moving the stream. A positive remainder either reads
        // the image or, when imageSize is zero, seeks to the region's end.
        if (num > 0)
        {
            if (this.imageSize > 0U)
                info = this.ReadImage(a);
            else
                a.BaseStream.Seek((long) num, SeekOrigin.Current);
        }
        else if (num < 0)
            throw new CorruptDataException(ResourceStrings2.GetString(-923685958));
        return info;
    }

    internal override ShallowCloneable ReadEntity(BinaryReader a)
    {
        // The leading value is peeked and the stream rewound so the chosen reader consumes it too:
        // 12 selects the UShortPair3 form, anything else RasterHeader.
        long position = a.BaseStream.Position;
        ImageBlock block = new ImageBlock();
        uint num1 = a.ReadUInt32();
        a.BaseStream.Seek(position, SeekOrigin.Begin);
        if (num1 == 12U)
            block.SetHeader((UShortPair3) new HeaderReader17().ReadEntity(a));
        else
            block.SetHeader((RasterHeader) new ObjectHeaderReader().ReadEntity(a));
        int num2 = GetImageSize(block);
        // num2 is the trailing block size from GetImageSize. offset is the gap between the
        // header's end and that block.
        long offset = this.requestOffset + (long) this.requestCount - (a.BaseStream.Position + (long) num2);
        RasterHeader header = block.GetHeader() as RasterHeader;
        long num3 = 0;
        if (header != null)
        {
            // num4 is 2 raised to the extension value, or 0 when it is zero; extension 8 gives 2
            // << 7 = 256.
            int num4 = 0;
            if ((ushort) header.GetExtension() > 0)
                num4 = 2;
            if ((ushort) header.GetExtension() > 1)
                num4 <<= (ushort) header.GetExtension() - 1;
            long num5 = 0;
            // num5 is the length of the block before the trailing one: flags × 4 when flags is set
            // and extension is below 16, flags itself from 16 up, otherwise num4 × 4 (256 → 1024).
            if (header.GetFlags() != 0U)
            {
                if ((ushort) header.GetExtension() < 16)
                    num5 = header.GetFlags() << 2;
                else
                    num5 = header.GetFlags();
            }
            else if (num4 > 0)
                num5 = (long) (num4 << 2);
            // When num5 is shorter than the gap, only num5 bytes go to SetPixels and the excess
            // num3 is read after the mask, so the stream still ends at the region's end; a gap of
            // 1100 with num5 1024 leaves num3 76.
            if (num5 > 0L && num5 < offset)
            {
                num3 = offset - num5;
                offset = num5;
            }
        }
        // A zero or negative gap leaves the pixels unset instead of throwing.
        if (offset > 0L)
            block.SetPixels(ReadAvailableBytes(a, offset));
        block.SetMask(ReadAvailableBytes(a, (long) num2));
        // These excess bytes are read only to advance the stream and are discarded.
        if (num3 > 0L)
            ReadAvailableBytes(a, num3);
        return (ShallowCloneable) block;
    }

    private static byte[] ReadAvailableBytes(BinaryReader a, long count)
    {
        // A negative count is reported as corrupt data. Otherwise the read is capped by the bytes
        // left in the stream and by int.MaxValue, so a short stream yields a shorter array, not an
        // exception.
        if (count < 0L)
            throw new CorruptDataException(ResourceStrings2.GetString(-923685958));
        long available = Math.Max(0L, a.BaseStream.Length - a.BaseStream.Position);
        return a.ReadBytes((int) Math.Min(Math.Min(count, available), (long) int.MaxValue));
    }

    private static int GetImageSize(ImageBlock a)
    {
        int num;
        if (a.GetHeader() is RasterHeader)
        {
            RasterHeader rasterHeader = a.GetHeader() as RasterHeader;
            BitmapCompression2 compression = rasterHeader.GetColorMode();
            // Row bits are rounded up to a multiple of 32 and turned into bytes, then multiplied
            // by the absolute height: 10 × 1 × 24 = 240 bits → 256 → 32 bytes per row, and height
            // -5 gives 160. Other color modes use DataSize as is.
            if ((uint) compression == 0U || compression == BitmapCompression2.BI_BITFIELDS || compression == BitmapCompression2.Cmyk)
                num = (rasterHeader.GetWidth() * rasterHeader.GetFormat() * (ushort) rasterHeader.GetExtension() + 31 & -32) / 8 * Math.Abs(rasterHeader.GetHeight());
            else
                num = (int) rasterHeader.GetDataSize();
        }
        else
        {
            UShortPair3 coreHeader = a.GetHeader() as UShortPair3;
            // The UShortPair3 form has no color mode, so the rounded-row formula always applies.
            num = (coreHeader.GetFirstValue() * coreHeader.GetFormat() * (ushort) coreHeader.GetExtension() + 31 & -32) / 8 * Math.Abs((int) coreHeader.GetSecondValue());
        }
        return num;
    }

    private ImageBlock ReadImage(BinaryReader a)
    {
        a.BaseStream.Seek(this.requestOffset + (long) this.imageOffset, SeekOrigin.Begin);
        ImageBlock block = new ImageBlock();
        uint num = a.ReadUInt32();
        // The stream is placed just past the 32-bit value already read, so the fields below are
        // read in header order.
        a.BaseStream.Seek(this.requestOffset + (long) this.imageOffset + 4L, SeekOrigin.Begin);
        BinaryRecord13 imageInfoHeader;
        if (num == 12U)
        {
            UShortPair3 coreHeader = new UShortPair3();
            coreHeader.SetRevision(num);
            coreHeader.SetFirstValue(a.ReadUInt16());
            coreHeader.SetSecondValue(a.ReadUInt16());
            coreHeader.SetFormat(a.ReadUInt16());
            coreHeader.SetExtension((SlotKind) a.ReadUInt16());
            imageInfoHeader = coreHeader;
        }
        else
        {
            RasterHeader rasterHeader = new RasterHeader();
            rasterHeader.SetRevision(num);
            rasterHeader.SetWidth(a.ReadInt32());
            rasterHeader.SetHeight(a.ReadInt32());
            rasterHeader.SetFormat(a.ReadUInt16());
            rasterHeader.SetExtension((SlotKind) a.ReadUInt16());
            rasterHeader.SetColorMode((BitmapCompression2) a.ReadUInt32());
            rasterHeader.SetDataSize(a.ReadUInt32());
            rasterHeader.SetBitDepth(a.ReadInt32());
            rasterHeader.SetPlaneCount(a.ReadInt32());
            rasterHeader.SetFlags(a.ReadUInt32());
            rasterHeader.SetChecksum(a.ReadUInt32());
            imageInfoHeader = rasterHeader;
        }
        // What remains of imageSize after the header bytes just consumed is left for pixels.
        int count = (int) (this.imageSize - (uint) (a.BaseStream.Position - (this.requestOffset + (long) this.imageOffset)));
        // Three or fewer bytes leave the pixels unset. Dword rounds down to a multiple of 4 and
        // Word to a multiple of 2 (1030 → 1028 or 1030), while any other scanPad reads zero bytes.
        if (count > 3)
        {
            int length;
            switch (this.scanPad)
            {
                case ParameterMode.Dword:
                    length = count & -4;
                    break;
                case ParameterMode.Word:
                    length = count & -2;
                    break;
                default:
                    length = 0;
                    break;
            }
            block.SetPixels(ReadAvailableBytes(a, (long) length));
        }
        // The mask is read from its own offset, regardless of where the pixel read stopped.
        a.BaseStream.Seek(this.requestOffset + (long) this.maskOffset, SeekOrigin.Begin);
        block.SetHeader(imageInfoHeader);
        block.SetMask(ReadAvailableBytes(a, (long) this.maskSize));
        return block;
    }
}
