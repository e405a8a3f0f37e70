/*
 * Reads and writes the EMF pixel-format record. Reading wraps the incoming record in an
 * EmfPixelFormat whose descriptor is read from the stream and replaces the caller's reference with
 * it. Writing emits only that descriptor.
 */
using SelneNo.FileFormats.Emf.Emf.Records;
using System.IO;

internal sealed class EmfPixelFormatHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord insatnce, BinaryReader reader, ReadContext context)
    {
        var record = new EmfPixelFormat(insatnce)
        {
            Pfd = EmfPixelFormatIO.ReadPixelFormatDescriptor(reader)
        };

        insatnce = record;
        return true;
    }

    public override void WriteRecord(EmfRecord instance, BinaryWriter writer, ConfigHolder context)
    {
        var record = instance as EmfPixelFormat;

        EmfPixelFormatIO.WritePixelFormatDescriptor(writer, record.Pfd);
    }
}
