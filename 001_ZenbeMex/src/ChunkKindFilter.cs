/// <summary>
/// An image recompressor that treats only JPEG as an already compressed format; its constructor
/// passes all arguments straight to the base.
/// </summary>
internal sealed class ChunkKindFilter : ImageRecompressor
{
    public ChunkKindFilter(int limit, ILogSink log, LogCategory category) : base(limit, log, category)
    {
    }

    internal override bool IsFormatCompressed(ImageFormat3 format)
    {
        return format == ImageFormat3.Jpeg;
    }
}
