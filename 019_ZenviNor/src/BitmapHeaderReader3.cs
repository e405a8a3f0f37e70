/*
 * Parses a bitmap-transfer record. It reads the bounds, the destination and source rectangles, and
 * the offset and size fields for the bitmap info and bits. It then reads the colour usage and
 * raster code, and finally the image data through a DibImageBlock.
 */
using System.IO;

internal sealed class BitmapHeaderReader3 : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey record, Stream stream)
    {
        // Records where the record begins, 8 bytes before the current position, and passes it to
        // DibImageBlock together with the offset fields.
        long recordStart = stream.Position - 8L;
        BinaryReader reader = new BinaryReader(stream);
        ExtendedRecord5 result = new ExtendedRecord5(record);
        result.SetBounds((GridBox)new QuadIntReader().ReadEntity(reader));
        result.SetDestX(reader.ReadInt32());
        result.SetDestY(reader.ReadInt32());
        result.SetSourceX(reader.ReadInt32());
        result.SetSourceY(reader.ReadInt32());
        result.SetSourceWidth(reader.ReadInt32());
        result.SetSourceHeight(reader.ReadInt32());
        result.SetBitmapInfoOffset(reader.ReadUInt32());
        result.SetBitmapInfoSize(reader.ReadUInt32());
        result.SetBitsOffset(reader.ReadUInt32());
        result.SetBitsSize(reader.ReadUInt32());
        result.SetUsage((DibColorUsage)reader.ReadUInt32());

        uint rasterCode = reader.ReadUInt32();
        RasterOperation operation = RasterOperation.BLACKNESS;
        // An unrecognised raster code makes the read fail with false; the destination size is not
        // read and the caller's record stays unchanged.
        if (RasterOpCodes.TryGetOperation(ref operation, rasterCode))
        {
            result.SetRasterOperation(operation);
        }
        else
        {
            return false;
        }

        result.SetDestWidth(reader.ReadInt32());
        result.SetDestHeight(reader.ReadInt32());

        // The usage value is narrowed to 16 bits before it becomes the ParameterMode.
        DibImageBlock image = new DibImageBlock(
            recordStart,
            result.GetRevision(),
            result.GetBitmapInfoOffset(),
            result.GetBitmapInfoSize(),
            result.GetBitsOffset(),
            result.GetBitsSize(),
            (ParameterMode)(ushort)result.GetUsage());
        result.SetImage(image.ReadPayload(reader));
        record = result;
        return true;
    }
}
