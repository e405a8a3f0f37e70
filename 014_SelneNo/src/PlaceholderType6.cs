/// <summary>
/// An empty marked class with only a parameterless constructor and no state.
/// </summary>
[Label]
internal sealed class PlaceholderType6
{
    public PlaceholderType6()
    {
    }
}
