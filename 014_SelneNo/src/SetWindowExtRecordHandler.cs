/*
 * Reads and writes the extent size of an EMF set-window-extent record. Reading replaces the
 * generic record passed by reference with a typed record that holds the size.
 */
using SelneNo.FileFormats.Emf.Emf.Records;
using System.IO;

internal sealed class SetWindowExtRecordHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        EmfSetWindowExtEx windowExt = new EmfSetWindowExtEx(record);
        windowExt.Extent = SizeSerializer.ReadSize(reader);
        record = windowExt;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        EmfSetWindowExtEx windowExt = record as EmfSetWindowExtEx;
        SizeSerializer.WriteSize(writer, windowExt.Extent);
    }
}
