/// <summary>
/// Carries no state or behaviour beyond a parameterless constructor.
/// </summary>
internal sealed class DefaultMarker2
{
    public DefaultMarker2()
    {
    }
}
