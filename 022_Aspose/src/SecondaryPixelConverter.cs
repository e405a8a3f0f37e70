/// <summary>
/// Declares a sealed PixelConverterBase subtype that has only an empty public constructor.
/// </summary>
internal sealed class SecondaryPixelConverter : PixelConverterBase
{
    public SecondaryPixelConverter()
    {
    }
}
