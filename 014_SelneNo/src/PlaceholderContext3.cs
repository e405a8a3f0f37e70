/// <summary>
/// Empty type carrying only the Label attribute and a parameterless constructor.
/// </summary>
[Label]
internal sealed class PlaceholderContext3
{
    public PlaceholderContext3()
    {
    }
}
