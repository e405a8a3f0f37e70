/// <summary>
/// PixelConverterBase subclass defining only a parameterless constructor.
/// </summary>
internal sealed class PixelConverter3 : PixelConverterBase
{
    public PixelConverter3()
    {
    }
}
