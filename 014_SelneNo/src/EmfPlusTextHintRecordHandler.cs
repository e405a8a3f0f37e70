using SelneNo.FileFormats.Emf.EmfPlus.Records;
using System.IO;
using asp = SelneNo;

/// <summary>
/// EmfPlusSetTextRenderingHint record type handler.
/// </summary>
internal sealed class EmfPlusTextHintRecordHandler : EmfPlusRecordCodec
{
    /// <summary>
    /// Reads the record from provided binary stream.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="reader">The binary reader stream.</param>
    /// <param name="context">Parsing context.</param>
    /// <returns>Successful operation flag.</returns>
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext context)
    {
        // No payload fields are read. The record wraps only what the base record carries.
        var rec = new EmfPlusSetTextRenderingHint(record);
        record = rec;
        return true;
    }
    /// <summary>
    /// Writes the record into provided <see cref="BinaryWriter"/> object.
    /// </summary>
    /// <param name="record">The record.</param>
    /// <param name="writer">The writer.</param>
    /// <param name="context">The writing context.</param>
    public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder context)
    {
    }
}
