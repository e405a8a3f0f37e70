using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Emf.Emf.Structs;

/// <summary>
/// Handles the record whose payload is one point giving the brush origin.
/// </summary>
internal sealed class EmfSetBrushOrgExHandler : EmfRecordHandler2
{
    public EmfSetBrushOrgExHandler()
    {
    }

    /// <summary>
    /// Reads the object.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="reader">The reader.</param>
    /// <param name="args">The additional arguments.</param>
    public override bool ReadRecord(ref EmfRecord record, System.IO.BinaryReader reader, EmfPlusObjectState args)
    {
        // Copying the generic record keeps its header data on the typed record that replaces it.
        EmfSetBrushOrgEx brushOrgRecord = new EmfSetBrushOrgEx(record);
        // The point layout is fixed by PointIO, so reading and writing must both go through it to
        // stay symmetric.
        brushOrgRecord.Origin = PointIO.ReadPoint(reader);
        record = brushOrgRecord;
        return true;
    }

    /// <summary>
    /// Make record into bytes
    /// </summary>
    /// <param name="record">The source record.</param>
    /// <param name="writer">BinaryWriter.</param>
    /// <param name="stream">The MetaStream.</param>
    public override void WriteRecord(EmfRecord record, System.IO.BinaryWriter writer, RecordWriteContext stream)
    {
        // A record of another type gives null here, and the next line then throws.
        EmfSetBrushOrgEx brushOrgRecord = record as EmfSetBrushOrgEx;
        PointIO.WritePoint(writer, brushOrgRecord.Origin);
    }
}
