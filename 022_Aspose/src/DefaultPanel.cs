/// <summary>
/// Sealed PixelConverterBase subclass that adds only a parameterless constructor.
/// </summary>
internal sealed class DefaultPanel : PixelConverterBase
{
    public DefaultPanel()
    {
    }
}
