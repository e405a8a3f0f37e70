/// <summary>
/// Sealed PixelConverterBase subclass that adds no members or constructors.
/// </summary>
internal sealed class SecondaryLayerResourceStub : PixelConverterBase
{
}
