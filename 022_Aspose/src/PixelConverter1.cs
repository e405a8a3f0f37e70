/// <summary>
/// PixelConverterBase subclass that adds only a parameterless constructor.
/// </summary>
internal sealed class PixelConverter1 : PixelConverterBase
{
    public PixelConverter1()
    {
    }
}
