/*
 * Reads a single 32-bit integer into a DepthTracker that wraps the incoming image and replaces it,
 * and writes that depth back out.
 */
using System.IO;

internal sealed class ProxyIntSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 image, BinaryReader reader, DecoderTables3 tables)
    {
        DepthTracker val = new DepthTracker(image);
        val.SetDepth(reader.ReadInt32());
        image = val;
        return true;
    }

    public override void Write(ImageWrapper2 image, BinaryWriter writer, ResourceHolder7 resources)
    {
        DepthTracker val = image as DepthTracker;
        writer.Write(val.GetDepth());
    }
}
