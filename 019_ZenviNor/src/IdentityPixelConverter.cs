/// <summary>
/// Adds no override, so every conversion is FloatConverterBase's own behaviour.
/// </summary>
internal sealed class IdentityPixelConverter : FloatConverterBase
{
    public IdentityPixelConverter() { }
}
