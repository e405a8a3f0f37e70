/*
 * Converts EMF+ Set Page Transform records to and from binary form, where a single float page
 * scale is present only when DataSize is positive.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

/// <summary>
/// Reads and writes EMF+ Set Page Transform records.
/// </summary>
internal sealed class SetPageTransformHandler : EmfPlusRecordCodec
{
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext context)
    {
        var transform = new EmfPlusSetPageTransform(record);

        if (transform.DataSize > 0)
        {
            transform.PageScale = reader.ReadSingle();
        }

        // Replaces the caller's generic record with the typed one; returning true makes the reader
        // keep it.
        record = transform;
        return true;
    }

    public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder config)
    {
        var transform = record as EmfPlusSetPageTransform;
        if (transform.DataSize > 0)
        {
            writer.Write(transform.PageScale);
        }
    }
}
