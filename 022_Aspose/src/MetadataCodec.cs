/// <summary>
/// Adds nothing to its pixel converter base beyond an empty constructor.
/// </summary>
internal sealed class MetadataCodec : PixelConverterBase
{
    public MetadataCodec()
    {
    }
}
