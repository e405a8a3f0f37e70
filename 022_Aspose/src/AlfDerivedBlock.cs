/// <summary>
/// Pixel converter that adds no fields or logic to PixelConverterBase.
/// </summary>
internal sealed class AlfDerivedBlock : PixelConverterBase
{
    public AlfDerivedBlock()
    {
    }
}
