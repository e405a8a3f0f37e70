/// <summary>
/// Sealed PixelConverterBase subclass with no members of its own.
/// </summary>
internal sealed class LayerResourceStub : PixelConverterBase
{
}
