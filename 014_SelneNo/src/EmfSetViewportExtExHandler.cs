using SelneNo.FileFormats.Emf.Emf.Records;
using System.IO;

/// <summary>
/// Represents a process for the <see cref="EmfSetViewportExtEx"/>.
/// </summary>
internal sealed class EmfSetViewportExtExHandler : EmfRecordHandlerBase
{
    /// <summary>
    /// Reads record from the stream to specified records.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="reader">The reader.</param>
    /// <param name="context">Stream reader context.</param>
    /// <returns>
    /// Returns <see langword="true"/> if record is read to the specified records, otherwise returns <see langword="false"/>.
    /// </returns>
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        // Only the extent size follows the header. The typed record replaces the caller's record
        // through the ref parameter.
        var r = new EmfSetViewportExtEx(record) { Extent = SizeSerializer.ReadSize(reader) };
        record = r;

        return true;
    }

    /// <summary>
    /// Writes specified record to the stream.
    /// </summary>
    /// <param name="record">Current record.</param>
    /// <param name="writer">The writer.</param>
    /// <param name="context">Stream writer context.</param>
    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder context)
    {
        var r = record as EmfSetViewportExtEx;
        // Writes the same single size that ReadRecord reads, so the two stay symmetric.
        SizeSerializer.WriteSize(writer, r.Extent);
    }
}
