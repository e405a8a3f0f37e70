using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// EmfScaleWindowExtEx record operations.
/// </summary>
internal sealed class EmfScaleWindowExtExHandler : EmfRecordHandlerBase
{
    /// <summary>
    /// Read the record.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="reader">The reader.</param>
    /// <param name="context">The read context.</param>
    /// <returns>False if breaking the loop.</returns>
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        // The four Int32 fields are read in this order, which WriteRecord must keep; the passed
        // record is replaced by the typed one.
        var shiftWindowOrgExt = new EmfScaleWindowExtex(record)
        {
            XNum = reader.ReadInt32(),
            XDenom = reader.ReadInt32(),
            YNum = reader.ReadInt32(),
            YDenom = reader.ReadInt32()
        };

        record = shiftWindowOrgExt;
        return true;
    }

    /// <summary>
    /// Write the record.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="writer">The writer.</param>
    /// <param name="config">The configuration.</param>
    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        // Only EmfScaleWindowExtex records may be passed here, because the as-cast gives null for
        // any other type.
        var shiftWindowOrgExt = record as EmfScaleWindowExtex;

        // Same field order as ReadRecord, so a written record reads back with the same values.
        writer.Write(shiftWindowOrgExt.XNum);
        writer.Write(shiftWindowOrgExt.XDenom);
        writer.Write(shiftWindowOrgExt.YNum);
        writer.Write(shiftWindowOrgExt.YDenom);
    }
}
