/// <summary>
/// Internal marker class.
/// </summary>
internal sealed class PlaceholderMarker2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PlaceholderMarker2"/> class.
    /// </summary>
    public PlaceholderMarker2()
    {
    }
}
