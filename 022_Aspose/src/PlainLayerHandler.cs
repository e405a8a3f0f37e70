/// <summary>
/// Adds nothing to PixelConverterBase besides an empty constructor.
/// </summary>
internal sealed class PlainLayerHandler : PixelConverterBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public PlainLayerHandler()
    { }
}
