/*
 * Reads eight signed 16-bit little-endian values into value slots one to eight in order. It wraps
 * them in a new record constructed from the old one, swaps that into the caller's reference and
 * always returns true.
 */
using System.IO;

internal sealed class ShortRecordReader2 : RecordReaderBase {
    internal override bool ReadFrom(ref ShapeRecord5 shapeRecord, Stream stream) {
        EightShortRecord eightShortRecord = new EightShortRecord(shapeRecord);
        BinaryReader binaryReader = new BinaryReader(stream);
        // With fewer than 16 bytes left, BinaryReader throws EndOfStreamException partway through.
        eightShortRecord.SetValueOne(binaryReader.ReadInt16());
        eightShortRecord.SetValueTwo(binaryReader.ReadInt16());
        eightShortRecord.SetValueThree(binaryReader.ReadInt16());
        eightShortRecord.SetValueFour(binaryReader.ReadInt16());
        eightShortRecord.SetValueFive(binaryReader.ReadInt16());
        eightShortRecord.SetValueSix(binaryReader.ReadInt16());
        eightShortRecord.SetValueSeven(binaryReader.ReadInt16());
        eightShortRecord.SetValueEight(binaryReader.ReadInt16());
        shapeRecord = eightShortRecord;
        return true;
    }
}
