/*
 * Reads and writes the body of an EMF chord record: a bounding rectangle followed by the start and
 * end points. ReadRecord replaces the caller's generic record with an EmfChord built from it, and
 * WriteRecord emits the same three fields in the same order.
 */
using SelneNo;
using SelneNo.FileFormats.Emf.Emf;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;
using System.IO;

internal sealed class EmfChordHandler : EmfRecordHandler2
{
    public EmfChordHandler()
    {
    }

    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state)
    {
        EmfChord chord = new EmfChord(record);

        chord.Box = RectangleSerializer.ReadRectangle(reader);
        chord.Start = PointIO.ReadPoint(reader);
        chord.End = PointIO.ReadPoint(reader);
        record = chord;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
    {
        EmfChord chord = record as EmfChord;
        RectangleSerializer.WriteRectangle(writer, chord.Box);
        PointIO.WritePoint(writer, chord.Start);
        PointIO.WritePoint(writer, chord.End);
    }
}
