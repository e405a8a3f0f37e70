/*
 * Reading moves the stream forward by the record's GetCount() minus 8 bytes, for example 40 for a
 * count of 48, and leaves the record unchanged. Writing only flags Unsupported.
 */
using System.IO;

internal sealed class TrailingDataHandler : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 record, BinaryReader reader, DecoderTables3 tables)
    {
        int skip = record.GetCount() - 8;
        reader.BaseStream.Position += skip;
        return true;
    }

    public override void Write(ImageWrapper2 record, BinaryWriter writer, ResourceHolder7 resources)
    {
        resources.ImageResource = CodecKind.Unsupported;
    }
}
