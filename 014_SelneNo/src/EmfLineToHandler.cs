using System.IO;
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// Reads and writes the end point of a line-to record.
/// </summary>
internal sealed class EmfLineToHandler : EmfRecordHandler2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="EmfLineToHandler" /> class.
    /// </summary>
    public EmfLineToHandler() : base()
    { }

    /// <summary>
    /// Reads the end point and replaces the record with a line-to record.
    /// </summary>
    /// <param name="record">The parsed record.</param>
    /// <param name="reader">The reader positioned at the point.</param>
    /// <param name="state">The object state.</param>
    /// <returns>Always <c>true</c>.</returns>
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state)
    {
        // Reads two 32-bit signed integers, X then Y, and replaces the generic record with the
        // typed one.
        EmfLineTo rec = new EmfLineTo(record) { Point = new Point(reader.ReadInt32(), reader.ReadInt32()) };
        record = rec;

        return true;
    }

    /// <summary>
    /// Writes the end point of the record.
    /// </summary>
    /// <param name="record">The record for writing.</param>
    /// <param name="writer">The writer.</param>
    /// <param name="context">The write context.</param>
    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
    {
        // Throws NullReferenceException if the record is not an EmfLineTo.
        EmfLineTo rec = (record as EmfLineTo);
        // Writes in the same X then Y order that ReadRecord reads.
        writer.Write(rec.Point.X);
        writer.Write(rec.Point.Y);
    }
}
