/*
 * Reads and writes the alignment mode carried by an EMF set-text-align record.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// The EmfSetTextAlign record handler
/// </summary>
internal sealed class EmfSetTextAlignHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        // The generic record passed by reference is replaced with a typed record built from it,
        // and the mode is read as one 32-bit integer.
        record = new EmfSetTextAlign(record) { TextAlignmentMode = reader.ReadInt32()};
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        var emfrecord = (record as EmfSetTextAlign);
        writer.Write(emfrecord.TextAlignmentMode);
    }
}
