/// <summary>
/// Empty class with only a public parameterless constructor.
/// </summary>
internal sealed class PlaceholderHelper
{
    public PlaceholderHelper()
    {
    }
}
