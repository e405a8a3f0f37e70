/// <summary>
/// Item container without additional members.
/// </summary>
internal sealed partial class PlaceholderType2 : ItemContainerBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PlaceholderType2"/> class.
    /// </summary>
    public PlaceholderType2()
    {
    }
}
