#pragma warning disable

using System.IO;

/// <summary>
/// Serializes a record holding a single 32-bit offset.
/// </summary>
internal sealed class IntRecordSerializer : RecordSerializer4
{
    /// <summary>
    /// Reads the record from the stream.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="reader">The reader.</param>
    /// <param name="tables">The decoder tables.</param>
    /// <returns></returns>
    public override bool Read(ref ImageWrapper2 record, BinaryReader reader, DecoderTables3 tables)
    {
        // The incoming record is wrapped, and the new instance replaces it through the ref
        // parameter.
        var result = new OffsetState(record);
        result.SetOffset(reader.ReadInt32());
        record = result;
        return true;
    }
    public override void Write(ImageWrapper2 record, BinaryWriter writer, ResourceHolder7 resources)
    {
        // The record must be an OffsetState; otherwise the cast gives null and writing fails.
        writer.Write((record as OffsetState).GetOffset());
    }
}
