/// <summary>
/// Subclass of PixelConverterBase that declares nothing beyond an empty constructor.
/// </summary>
internal sealed class PlaceholderFilter : PixelConverterBase
{
    public PlaceholderFilter()
    {
    }
}
