/// <summary>
/// Sealed class whose single member is an empty public parameterless constructor.
/// </summary>
internal sealed class PlaceholderHelper2
{
    public PlaceholderHelper2()
    {
    }
}
