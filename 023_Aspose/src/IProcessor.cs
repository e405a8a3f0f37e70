/// <summary>
/// Contract processing a byte array against a region, source and target extents, and optional
/// DecodeOptions.
/// </summary>
internal interface IProcessor
{
    void Process(ImageRegion region, byte[] data, Extent source, Extent target);
    void Process(ImageRegion region, byte[] data, Extent source, Extent target, DecodeOptions options);
}
