using SelneNo.FileFormats.Emf.EmfPlus.Records;
using System.IO;

/// <summary>
/// Reads and writes the record that hands the device context over to GDI.
/// </summary>
internal sealed class EmfPlusGetDcCodec : EmfPlusRecordCodec
{
    /// <summary>
    /// The record has no payload, so reading only wraps the base record in its typed form.
    /// </summary>
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext context)
    {
        var getDc = new EmfPlusGetDc(record);
        record = getDc;
        return true;
    }

    /// <summary>
    /// There are no body fields to write.
    /// </summary>
    public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder config)
    {
    }
}
