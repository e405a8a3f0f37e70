using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// Handles the record that carries a single 32-bit map mode value after the common record header.
/// </summary>
internal sealed class EmfSetMapModeHandler : EmfRecordHandler2
{
    public EmfSetMapModeHandler()
    {
    }

    /// <summary>
    /// Reads the object.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="reader">The reader.</param>
    /// <param name="args">
    /// The additional arguments.
    /// </param>
    public override bool ReadRecord(ref EmfRecord record, System.IO.BinaryReader reader, EmfPlusObjectState args)
    {
        // The new record is built from the incoming one so the header fields carried by the
        // generic record are kept.
        EmfSetMapMode mapModeRecord = new EmfSetMapMode(record);
        mapModeRecord.MapMode = (EmfMapMode)reader.ReadInt32();
        // Replacing the ref argument hands the typed record back to the caller in place of the
        // generic one.
        record = mapModeRecord;
        return true;
    }

    /// <summary>
    /// Writes the object.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="writer">The writer.</param>
    /// <param name="stream">The stream.</param>
    public override void WriteRecord(EmfRecord record, System.IO.BinaryWriter writer, RecordWriteContext stream)
    {
        EmfSetMapMode mapModeRecord = record as EmfSetMapMode;
        // The enum is written as a 32-bit integer, matching the four bytes the read path consumes.
        writer.Write((int)mapModeRecord.MapMode);
    }
}
