/*
 * Reads and writes the single 32-bit miter limit of an EMF SetMiterLimit record, and on read puts
 * a typed record in place of the generic one the caller passed in.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class MiterLimitRecordHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord emfRecord, BinaryReader readStream, ReadContext context)
    {
        var instance = new EmfSetMiterLimit(emfRecord);
        instance.MiterLimit = readStream.ReadInt32();
        emfRecord = instance;
        return true;
    }
    public override void WriteRecord(EmfRecord emfRecord, BinaryWriter writeStream, ConfigHolder context)
    {
        var instance = emfRecord as EmfSetMiterLimit;
        writeStream.Write(instance.MiterLimit);
    }
}
