/*
 * Reading replaces the current EMF+ record with an EmfPlusSetPixelOffsetMode without consuming
 * stream bytes, and writing emits nothing.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class EmfPlusPixelOffsetHandler : EmfPlusRecordCodec
{
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext context)
    {
        record = new EmfPlusSetPixelOffsetMode(record);
        return true;
    }

    public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder config)
    {
    }
}
