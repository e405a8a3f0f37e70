/*
 * Creates an hqq record for the image, applies the container kind to it, and then passes the load
 * options to bwcq.
 */
using System.IO;
internal sealed class RecordFactory
{
    public static hqq BuildRecord(ImageWrapper2 image, BinaryReader reader, DepthNode.ContainerKind kind, LoadOptions2 options)
    {
        hqq record = new hqq(image);
        record.ApplyState(kind);
        record.bwcq(options);
        return record;
    }
}
