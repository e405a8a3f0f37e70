/// <summary>
/// Sealed PixelConverterBase subclass with no members, so it adds nothing to its base.
/// </summary>
internal sealed class RasterRegion2 : PixelConverterBase
{
}
