#pragma warning disable 1591

using System.IO;

/// <summary>
/// Writes a data record into a binary writer.
/// </summary>
internal sealed class RecordWriter14
{
    /// <summary>
    /// Writes the record.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="writer">The writer.</param>
    /// <returns>True if write is success; otherwise False.</returns>
    internal bool TryWrite(RecordWithTarget value, BinaryWriter writer)
    {
        DataRecord2 record = (DataRecord2) value;
        // Kind is written as 16 bits; the order of these fields is the on-disk layout and must
        // match the reader.
        writer.Write((ushort) record.GetKind());
        writer.Write(record.GetReserved());
        writer.Write(record.GetOffset());
        writer.Write(record.GetUnused());
        writer.Write(record.GetLength());
        // The payload goes straight to the base stream after the header fields.
        record.GetPayload().WriteTo(writer.BaseStream);
        return true;
    }
}
