/*
 * Read swaps the incoming image for a BafImageWrapper around it and always reports success,
 * leaving the reader and tables unused; Write emits nothing.
 */
using System.IO;

internal sealed class BafSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 image, BinaryReader reader, DecoderTables3 tables)
    {
        BafImageWrapper wrapper = new BafImageWrapper(image);
        image = wrapper;
        return true;
    }

    public override void Write(ImageWrapper2 image, BinaryWriter writer, ResourceHolder7 resources)
    {
    }
}
