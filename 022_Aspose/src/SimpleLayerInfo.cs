/// <summary>
/// Empty sealed subclass of PixelConverterBase with no members of its own.
/// </summary>
internal sealed class SimpleLayerInfo : PixelConverterBase
{
}
