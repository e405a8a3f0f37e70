/*
 * On read, replaces the record passed by reference with an EmfRealizePalette built from it,
 * consuming nothing and always returning true. Writing emits nothing.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class RealizePaletteRecordHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        EmfRealizePalette recordToFill = new EmfRealizePalette(record);
        record = recordToFill;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
    }
}
