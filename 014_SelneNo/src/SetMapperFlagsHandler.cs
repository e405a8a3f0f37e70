/*
 * Reads and writes the single 32-bit flags value of a mapper-flags record. Writing puts back
 * exactly the four bytes that reading consumes.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class SetMapperFlagsHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord emfRecord, System.IO.BinaryReader reader, ReadContext mapper)
    {
        EmfSetMapperFlags emfSetMapperFlags = new EmfSetMapperFlags(emfRecord);
        emfSetMapperFlags.Flags = reader.ReadInt32();
        emfRecord = emfSetMapperFlags;
        return true;
    }

    public override void WriteRecord(EmfRecord source, System.IO.BinaryWriter writer, ConfigHolder context)
    {
        EmfSetMapperFlags record = source as EmfSetMapperFlags;
        writer.Write(record.Flags);
    }
}
