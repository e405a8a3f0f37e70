/// <summary>
/// PixelConverterBase subclass with nothing but a parameterless constructor.
/// </summary>
internal sealed class PixelConverter2 : PixelConverterBase
{
    public PixelConverter2()
    {
    }
}
