/// <summary>
/// Sealed SmartObjectResourceLoader subclass that adds no members or constructors.
/// </summary>
internal sealed class EmptyLayerStub : SmartObjectResourceLoader
{
}
