/// <summary>
/// An empty sealed class with no members beyond a public parameterless constructor.
/// </summary>
internal sealed class NullMarker
{
    public NullMarker()
    {
    }
}
