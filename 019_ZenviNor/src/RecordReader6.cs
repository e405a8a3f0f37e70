/*
 * Reads a ShapeRecord field by field in stream order: an int list, a float scale, two 32-bit enum
 * codes, a start, a length and a label.
 */
using System.IO;

internal sealed class RecordReader6 : RecordParserBase
{
    internal override KindedBase ReadPayload(BinaryReader reader)
    {
        ShapeRecord record;
        
        record = new ShapeRecord();
        record.SetHandle(RecordArrayReaders.ReadIntList(reader));
        record.SetScale(reader.ReadSingle());
        record.SetSource((MeasurementUnit) reader.ReadUInt32());
        record.SetTarget((FontStyles2) reader.ReadUInt32());
        record.SetStart(reader.ReadUInt32());
        record.SetLength(reader.ReadUInt32());
        // The label's size comes from the length read just before it, so these two reads cannot be
        // reordered.
        record.SetLabel(BinaryReadHelpers.ReadUnicodeString(record.GetLength(), reader));
        return record;
    }
}
