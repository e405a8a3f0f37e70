/// <summary>
/// Pixel converter that adds no members to its PixelConverterBase base.
/// </summary>
internal sealed class DefaultLoader : PixelConverterBase
{
}
