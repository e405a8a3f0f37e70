/// <summary>
/// KeyValues-free subclass of KnownNamesRegistry that adds nothing beyond a base constructor call.
/// </summary>
internal sealed class DefaultMarker : KnownNamesRegistry
{
    public DefaultMarker()
    {
    }
}
