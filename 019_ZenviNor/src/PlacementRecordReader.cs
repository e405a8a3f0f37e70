/// <summary>
/// Reads four 16-bit fields, two unsigned then two signed, into a PackedBounds2 built from the
/// incoming record. It replaces the caller's record with that object and always reports success.
/// </summary>
internal sealed class PlacementRecordReader : RecordReaderBase {
    internal override bool ReadFrom(ref ShapeRecord5 record, System.IO.Stream stream) {
        PackedBounds2 bounds = new PackedBounds2(record);
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        bounds.SetFirstValue(reader.ReadUInt16());
        bounds.SetSecondValue(reader.ReadUInt16());
        bounds.SetThirdValue(reader.ReadInt16());
        bounds.SetFourthValue(reader.ReadInt16());
        record = bounds;
        return true;
    }
}
