using SelneNo.FileFormats.Emf.Emf.Records;
using System.IO;
using asp = SelneNo;

/// <summary>
/// EMR_STROKEPATH record type handler.
/// </summary>
internal sealed class EmfStrokePathRecordHandler : EmfRecordHandlerBase
{
    /// <summary>
    /// Reads the record from provided binary stream.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="reader">The binary reader stream.</param>
    /// <param name="context">Parsing context.</param>
    /// <returns>Successful operation flag.</returns>
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        // The record body holds only the bounds rectangle. Reading and writing must stay
        // symmetric.
        var rec = new EmfStrokePath(record)
        {
            Bounds = RectangleIO.ReadRectangle(reader)
        };
        record = rec;
        return true;
    }
    /// <summary>
    /// Writes the record into provided <see cref="BinaryWriter"/> object.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="writer">The writer.</param>
    /// <param name="context">The writing context.</param>
    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder context)
    {
        // If the record is not an EmfStrokePath, rec is null and the next line throws.
        var rec = record as EmfStrokePath;

        RectangleIO.WriteRectangle(writer, rec.Bounds);
    }

}
