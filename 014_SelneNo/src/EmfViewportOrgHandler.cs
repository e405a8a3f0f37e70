using System.IO;

using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
///     Reads and writes the <see cref="EmfSetViewportOrgEx" /> record.
/// </summary>
/// <seealso cref="EmfRecord" />
/// <seealso cref="EmfSetViewportOrgEx" />
internal sealed class EmfViewportOrgHandler : EmfRecordHandler2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="EmfViewportOrgHandler" /> class.
    /// </summary>
    public EmfViewportOrgHandler()
        : base()
    {
    }

    /// <summary>
    /// Loads information about next record
    /// </summary>
    /// <param name="record">Record to extend with data</param>
    /// <param name="reader">Record data reader</param>
    /// <param name="state">Object state</param>
    /// <returns>True, if record was read successfully</returns>
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state)
    {
        // The new record wraps the generic one and replaces it through ref, so the caller receives
        // the typed record.
        EmfSetViewportOrgEx info = new EmfSetViewportOrgEx(record);
        info.Origin = PointIO.ReadPoint(reader);
        record = info;
        return true;
    }

    /// <summary>
    /// Saves file's next entry.
    /// </summary>
    /// <param name="record">Record to save</param>
    /// <param name="writer">Data output writer</param>
    /// <param name="context">Write context</param>
    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
    {
        var concreteRecord = record as EmfSetViewportOrgEx;
        // A record of another type makes the cast yield null and the write throw.
        PointIO.WritePoint(writer, concreteRecord.Origin);
    }
}
