/// <summary>
/// Holds no state or behavior; it only declares a parameterless constructor.
/// </summary>
internal sealed class PlaceholderOptions
{
    public PlaceholderOptions()
    {
    }
}
