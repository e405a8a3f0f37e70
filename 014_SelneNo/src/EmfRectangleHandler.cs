using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
///     Binary handler for EMF rectangle records.
/// </summary>
internal sealed class EmfRectangleHandler : EmfRecordHandlerBase
{
    /// <summary>
    ///     Reads the record.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="binaryReader">The binary reader for current record.</param>
    /// <param name="context">A record reading context.</param>
    /// <returns>A value indicating whether record is read.</returns>
    public override bool ReadRecord(ref EmfRecord record, BinaryReader binaryReader, ReadContext context)
    {
        // The generic record is replaced through ref by a typed one built from it.
        var record2 = new EmfRectangle(record)
        {
            Box = RectangleIO.ReadRectangle(binaryReader)
        };

        record = record2;
        return true;
    }

    /// <summary>
    ///     Writes the specified value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="binaryWriter">The binary writer to which to write record.</param>
    /// <param name="context">A record writing context.</param>
    public override void WriteRecord(EmfRecord value, BinaryWriter binaryWriter, ConfigHolder context)
    {
        // value must be an EmfRectangle, because as yields null otherwise and reading Box then
        // throws.
        var record = value as EmfRectangle;
        RectangleIO.WriteRectangle(binaryWriter, record.Box);
    }
}
