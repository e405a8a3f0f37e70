/// <summary>
/// Sealed class with no state and only an empty constructor.
/// </summary>
internal sealed class PlaceholderMarker6
{
    public PlaceholderMarker6()
    {
    }
}
