/*
 * Reads and writes the set layout record. Reading replaces the generic record with one whose
 * layout mode comes from a signed 32-bit integer. Writing emits that mode back.
 */
using SelneNo.FileFormats.Emf.Emf;
using SelneNo.FileFormats.Emf.Emf.Records;
using System.IO;

internal sealed class EmfSetLayoutHandler : EmfRecordHandler2
{
    public EmfSetLayoutHandler() {}

    public override bool TryReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state)
    {
        EmfSetLayout layout = new EmfSetLayout(record)
        {
            LayoutMode = (EmfSetLayout.LayoutModeEnum)reader.ReadInt32()
        };
        record = layout;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
    {
        EmfSetLayout emfSetLayout = record as EmfSetLayout;
        // Writing as uint keeps the same four bytes that ReadInt32 consumed, so a read value
        // round-trips unchanged.
        writer.Write((uint)emfSetLayout.LayoutMode);
    }
}
