/*
 * Reads and writes the single 32-bit colour-space index of a set-colour-space EMF record.
 */
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Emf.Emf;

internal sealed class EmfSetColorSpaceHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, System.IO.BinaryReader reader, ReadContext context)
    {
        // The ref parameter replaces the generic record with a typed copy.
        record = new EmfSetColorSpace(record) { IhCS = reader.ReadInt32() };

        return true;
    }

    public override void WriteRecord(EmfRecord record, System.IO.BinaryWriter writer, ConfigHolder config)
    {
        // A record of any other type becomes null here, so the write throws.
        var colorSpace = record as EmfSetColorSpace;

        writer.Write(colorSpace.IhCS);
    }
}
