/// <summary>
/// Supplies image data as a byte array by returning the wrapped source's bytes from GetImageData.
/// </summary>
internal sealed class ByteArrayProvider : ImageDescriptor
{
    private readonly ImageDataSource source;

    public ByteArrayProvider(ImageDataSource source) : base(source)
    {
        this.source = source;
    }

    public override byte[] GetImageData()
    {
        return source.GetBytes();
    }
}
