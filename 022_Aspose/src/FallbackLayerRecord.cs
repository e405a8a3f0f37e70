/// <summary>
/// PixelConverterBase subclass adding nothing beyond a parameterless constructor.
/// </summary>
internal sealed class FallbackLayerRecord : PixelConverterBase
{
    public FallbackLayerRecord()
    {
    }
}
