/*
 * Writes a shape record: the common record fields through BinaryRecord first, then the shape data
 * through its own writer.
 */
using System.IO;

internal sealed class ShapeWriter : BinaryRecord
{
    public ShapeWriter()
    {
    }

    internal override bool gU4iFd(Record2 metaRecord, BinaryWriter writer)
    {
        BinaryRecord.d(metaRecord, writer);

        ShapeData recordData = (ShapeData) metaRecord;
        new ShapeDataWriter().LUFiFd(writer, recordData.d());
        return true;
    }
}
