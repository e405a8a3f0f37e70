/// <summary>
/// ImageCodecBase subclass that adds only a parameterless constructor.
/// </summary>
internal sealed class ImageCodec1 : ImageCodecBase
{
    public ImageCodec1()
    {
    }
}
