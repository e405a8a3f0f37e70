/*
 * Replaces a generic EMF+ record with an EmfPlusSetAntiAliasMode built from it, through the ref
 * parameter, and reports success without reading from the stream.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class EmfPlusAntiAliasHandler : EmfPlusRecordCodec
{
    public override bool ReadRecord(
        ref EmfPlusRecord record, BinaryReader reader, ReadContext emfRecorder)
    {
        EmfPlusRecord antiAliasMode = new EmfPlusSetAntiAliasMode(record);
        record = antiAliasMode;
        return true;
    }

    public override void WriteRecord(
        EmfPlusRecord recordToWrite, BinaryWriter writer, ConfigHolder stream)
    {
    }
}
