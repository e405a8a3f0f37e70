/// <summary>
/// Base for segments that report their data size and write themselves, keeping the given
/// ImageContainerWriter.
/// </summary>
internal abstract class StreamSegmentBase
{
    protected readonly ImageContainerWriter source;

    public abstract uint GetDataSize();

    public abstract void WriteData(BinaryDataWriter writer);

    protected StreamSegmentBase(ImageContainerWriter imageFileHandler)
    {
        source = imageFileHandler;
    }
}
