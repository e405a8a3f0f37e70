/// <summary>
/// Writes a CacheKey record: the header, six fixed fields, then a BlockEntry built from the same
/// values, which writes the trailing data using the key's profile.
/// </summary>
internal sealed class DibPatternBrushRecordWriter : BinaryPayloadWriter {
    internal override bool WriteBody(FileCacheKey record, System.IO.BinaryWriter writer) {
        // The position is captured before the header, so BlockEntry receives the record's starting
        // offset.
        long start = writer.BaseStream.Position;
        BinaryPayloadWriter.WriteHeader(record, writer);
        CacheKey key = (CacheKey)record;
        writer.Write(key.GetId());
        writer.Write((uint)key.GetPalette());
        writer.Write(key.GetOffset());
        writer.Write(key.GetLength());
        writer.Write(key.GetStride());
        writer.Write(key.GetChecksum());
        // The palette value is narrowed to its low 16 bits for ParameterMode.
        BlockEntry entry = new BlockEntry(start, key.GetRevision(), key.GetOffset(), key.GetLength(), key.GetStride(), key.GetChecksum(), (ParameterMode)(ushort)(uint)key.GetPalette());
        entry.WriteEntry(writer, key.GetProfile());
        return true;
    }
}
