/*
 * Reads and writes the body of an EMF chord record as a bounding rectangle followed by start and
 * end points. Fields are written in the same order they are read, so a round trip keeps the byte
 * layout.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfChordRecordHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        EmfChord chord = new EmfChord(record);
        chord.Box = RectangleIO.ReadRectangle(reader);
        chord.Start = PointSerializer.ReadPoint(reader);
        chord.End = PointSerializer.ReadPoint(reader);
        record = chord;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        EmfChord chord = record as EmfChord;
        RectangleIO.WriteRectangle(writer, chord.Box);
        PointSerializer.WritePoint(writer, chord.Start);
        PointSerializer.WritePoint(writer, chord.End);
    }
}
