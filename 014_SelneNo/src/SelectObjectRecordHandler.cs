using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// Converter class for <see cref="EmfSelectObject"/> Emf record
/// </summary>
internal sealed class SelectObjectRecordHandler : EmfRecordHandlerBase
{
    /// <summary>
    /// Parses an Emf record to a typed record.
    /// </summary>
    /// <param name="record">The untyped record.</param>
    /// <param name="reader">The binary reader.</param>
    /// <param name="context">The importing context.</param>
    /// <returns><b>true</b> if this instance of the <see cref="EmfSelectObject"/> was converted successfully; otherwise, <b>false</b>.</returns>
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        // The record body is a single 32-bit object handle, read after the header already held in
        // record.
        var selectObject = new EmfSelectObject(record);
        selectObject.ObjectHandle = reader.ReadInt32();

        record = selectObject;
        return true;
    }

    /// <summary>
    /// Fills an Emf record with data from a typed record.
    /// </summary>
    /// <param name="record">The untyped record.</param>
    /// <param name="writer">The binary writer.</param>
    /// <param name="context">The exporting context.</param>
    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder context)
    {
        // Writes only the handle, mirroring ReadRecord. Passing a record of another type leaves
        // selectObject null, and the next line then throws NullReferenceException.
        var selectObject = record as EmfSelectObject;
        writer.Write(selectObject.ObjectHandle);
    }
}
