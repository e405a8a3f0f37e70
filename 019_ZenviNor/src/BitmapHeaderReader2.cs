/*
 * Decodes a bitmap-transfer record from the stream into an ImageHeader2 that replaces the caller's
 * record. It reads a 32-bit raster operation code first and returns false if the code is not
 * recognised. It then reads 16-bit fields in a fixed order, and whether HasInvalidSignature holds
 * decides both the field layout and whether an image block follows.
 */
using System.IO;

/// <summary>
/// Class That will read a BitBlit record from a metafile
/// </summary>
internal sealed class BitmapHeaderReader2 : RecordReaderBase
{
    internal override bool ReadFrom(ref ShapeRecord5 record, Stream dataStream)
    {
        ImageHeader2 val = new ImageHeader2(record);
        BinaryReader binaryReader = new BinaryReader(dataStream);
        uint raster = binaryReader.ReadUInt32();
        RasterOperation operation = RasterOperation.BLACKNESS;
        // An unknown raster code leaves record unchanged, but the stream has already advanced four
        // bytes.
        if (RasterOpCodes.TryGetOperation(ref operation, raster))
        {
            val.SetHandleData(operation);
        }
        else
        {
            return false;
        }
        val.SetSizeX(binaryReader.ReadInt16());
        val.SetSizeY(binaryReader.ReadInt16());
        val.SetFirstCode(binaryReader.ReadInt16());
        val.SetSecondCode(binaryReader.ReadInt16());
        // OffsetX is read only when HasInvalidSignature is false, so the two forms differ by one
        // 16-bit field and every later read shifts with it.
        if (!val.HasInvalidSignature())
        {
            val.SetOffsetX(binaryReader.ReadInt16());
        }
        val.SetOffsetY(binaryReader.ReadInt16());
        val.SetDepth(binaryReader.ReadInt16());
        val.SetThirdCode(binaryReader.ReadInt16());
        val.SetFourthCode(binaryReader.ReadInt16());
        if (val.HasInvalidSignature())
        {
            // Only the HasInvalidSignature form carries an embedded image block, sized from
            // GetOffset and twice GetFlags.
            val.SetBounds((ImageBlock)(object)new DibImageBlock((long)val.GetOffset(), (int)val.GetFlags() * 2).ReadEntity(binaryReader));
        }
        record = val;
        return true;
    }
}
