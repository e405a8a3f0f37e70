#pragma warning disable

using System;

/// <summary>
/// Reads and writes a record holding a single 32-bit counter.
/// </summary>
internal sealed class GeometryRecordHandler : ChunkWriterBase
{
    /// <summary>
    /// Reads the counter into the record.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="reader">The reader.</param>
    /// <param name="context">The positioned record.</param>
    public override void WriteChunk(Element5 record, BinaryStreamReader2 reader, PositionedRecord context)
    {
        // Only CounterState3 records are accepted, and the counter is read as one signed 32-bit
        // value.
        if ((record as CounterState3) != null)
            (record as CounterState3).SetCounter(reader.ReadInt32());
        else
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + record.GetType().Name);
    }

    public override void WriteHeader(Element5 record, BinaryRecordWriter7 writer)
    {
        // The type is checked before writing, so nothing is written for a wrong record type.
        if ((record as CounterState3) == null)
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + record.GetType().Name);
        writer.WriteInt32((record as CounterState3).GetCounter());
    }
}
