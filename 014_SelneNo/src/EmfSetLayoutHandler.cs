/*
 * Reads the body of an EMF SetLayout record as one 32-bit layout mode and replaces the generic
 * record passed by reference with the typed one. Writing emits that mode as the same 32-bit
 * integer.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfSetLayoutHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        EmfSetLayout emfSetLayout = new EmfSetLayout(record);
        emfSetLayout.LayoutMode = (EmfSetLayout.LayoutModeEnum)reader.ReadInt32();
        record = emfSetLayout;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        EmfSetLayout emfSetLayout = record as EmfSetLayout;
        writer.Write((int)emfSetLayout.LayoutMode);
    }
}
