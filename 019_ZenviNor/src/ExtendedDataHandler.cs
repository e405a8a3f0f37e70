/*
 * Read takes a size value from the reader, wraps the incoming owner in an ItemHolder4 carrying
 * that size, and puts the wrapper back into the caller's ref parameter. Write only sets the
 * settings' ImageResource to a codec kind.
 */
using System.IO;

internal sealed class ExtendedDataHandler : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 owner, BinaryReader reader, DecoderTables3 cadReader)
    {
        ItemHolder4 leader = new ItemHolder4(owner);
        leader.SetItem(SizeSerializer3.ReadSize(reader));
        owner = leader;
        return true;
    }

    public override void Write(ImageWrapper2 owner, BinaryWriter writer, ResourceHolder7 settings)
    {
        settings.ImageResource = CodecKind._acad2010;
    }
}
