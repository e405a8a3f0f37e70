/*
 * Reads and writes the payload of an EmfSetBrushOrgEx record, which is a single origin point.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class SetBrushOrgExHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext emfPlusRecords)
    {
        // Replaces the generic record passed by reference with the typed record that carries the
        // parsed origin, then reports success.
        EmfSetBrushOrgEx actual = new EmfSetBrushOrgEx(record);
        actual.Origin = PointSerializer.ReadPoint(reader);
        record = actual;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder state)
    {
        EmfSetBrushOrgEx actual = record as EmfSetBrushOrgEx;
        PointSerializer.WritePoint(writer, actual.Origin);
    }
}
