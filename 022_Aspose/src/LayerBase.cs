/// <summary>
/// Sealed subclass of PixelConverterBase that declares no members of its own.
/// </summary>
internal sealed class LayerBase : PixelConverterBase
{
}
