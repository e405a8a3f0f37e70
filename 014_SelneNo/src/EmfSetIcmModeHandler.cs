using System;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Emf.Emf.Consts;

internal sealed class EmfSetIcmModeHandler : EmfRecordHandlerBase
{
    /// <summary>
    /// Reads <see cref="T:EmfRecord"/> record data using <see cref="T:BinaryReader"/>.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="reader">The reader.</param>
    /// <param name="headerObject">Image file header.</param>
    /// <returns>True if the record was successfuly readed.</returns>
    public override bool ReadRecord(
        ref EmfRecord record,
        System.IO.BinaryReader reader,
        ReadContext headerObject)
    {
        // The body is a single 32-bit mode value. It is cast without a range check, so unknown
        // modes are kept as they are.
        EmfSetIcmMode typedRecord = new EmfSetIcmMode(record);

        typedRecord.IcmMode = (EmfIcmMode)reader.ReadInt32();

        record = typedRecord;

        return true;
    }

    /// <summary>
    /// Writes <see cref="T:EmfRecord"/> record data using <see cref="T:BinaryWriter"/>.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="writer">The writer.</param>
    /// <param name="emfImageHandler">The EMF image handler.</param>
    public override void WriteRecord(EmfRecord record, System.IO.BinaryWriter writer, ConfigHolder emfImageHandler)
    {
        // The record must be an EmfSetIcmMode.
        EmfSetIcmMode typedRecord = record as EmfSetIcmMode;

        // Writes the same four-byte little-endian integer that ReadRecord consumes.
        writer.Write((Int32)typedRecord.IcmMode);
    }
}
