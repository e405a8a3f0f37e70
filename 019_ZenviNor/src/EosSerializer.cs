/*
 * Writes a SizeRecord2's Width then Height with BinaryWriter and returns true; any other record
 * type fails the cast.
 */
using System.IO;
internal sealed class EosSerializer : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 record, Stream stream)
    {
        SizeRecord2 sizeRecord = (SizeRecord2)record;
        BinaryWriter binaryWriter = new BinaryWriter(stream);
        binaryWriter.Write(sizeRecord.Width());
        binaryWriter.Write(sizeRecord.Height());
        return true;
    }
}
