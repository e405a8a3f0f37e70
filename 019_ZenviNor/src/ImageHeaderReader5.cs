/*
 * Parses a raster-operation record from a stream into a TextHeader. It reads a 32-bit operation
 * code followed by 16-bit fields; one of those fields and a trailing DIB image are present
 * depending on IsValid. When the code names no known operation it returns false and leaves the
 * caller's record unchanged.
 */
using System.IO;

internal sealed class ImageHeaderReader5 : RecordReaderBase
{
    internal override bool ReadFrom(ref ShapeRecord5 a, Stream b)
    {
        TextHeader record = new TextHeader(a);
        BinaryReader reader = new BinaryReader(b);
        uint code = reader.ReadUInt32();
        RasterOperation operation = RasterOperation.BLACKNESS;
        if (RasterOpCodes.TryGetOperation(ref operation, code))
        {
            record.SetHandleData(operation);
        }
        else
        {
            return false;
        }
        record.SetFirstCode(reader.ReadInt16());
        record.SetSecondCode(reader.ReadInt16());
        // The extra Int16 is in the stream only when IsValid is false at this point, so the byte
        // layout depends on this check.
        if (!record.IsValid())
        {
            record.SetFirstCode2(reader.ReadInt16());
        }
        record.SetSecondCode2(reader.ReadInt16());
        record.SetThirdCode2(reader.ReadInt16());
        record.SetThirdCode(reader.ReadInt16());
        record.SetFourthCode(reader.ReadInt16());
        if (record.IsValid())
        {
            record.SetOwner((ImageBlock)new DibImageBlock((long)record.GetOffset(), (int)record.GetFlags() * 2).ReadEntity(reader));
        }
        a = record;
        return true;
    }
}
