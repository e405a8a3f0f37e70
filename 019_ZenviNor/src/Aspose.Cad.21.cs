/// <summary>
/// Binary serializer for image wrappers. ReadRecord reads an Int32 source and an Int32 count, while
/// Write emits no bytes and only sets the holder's image resource.
/// </summary>
internal abstract class RecordSerializer4 : BinarySerializer<ImageWrapper2>
{
    public static ImageWrapper2 ReadRecord(System.IO.BinaryReader reader)
    {
        ImageWrapper2 record = new ImageWrapper2();
        record.SetSource((HandlerKey)reader.ReadInt32());
        record.SetCount(reader.ReadInt32());
        return record;
    }

    public override void Write(ImageWrapper2 record, System.IO.BinaryWriter writer, ResourceHolder7 resources)
    {
        resources.ImageResource = (CodecKind)2;
    }
}
