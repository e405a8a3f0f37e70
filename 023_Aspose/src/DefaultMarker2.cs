/// <summary>
/// Sealed class with no members besides a public parameterless constructor.
/// </summary>
sealed class DefaultMarker2
{
    public DefaultMarker2 ()
    {
    }
}
