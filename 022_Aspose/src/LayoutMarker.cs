internal sealed class LayoutMarker
{
    /// <summary>
    /// This type has no members beyond a public parameterless constructor.
    /// </summary>
    public LayoutMarker()
    {
    }
}
