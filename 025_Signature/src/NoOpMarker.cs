/// <summary>
/// An empty sealed class that declares no fields, methods or constructors.
/// </summary>
internal sealed class NoOpMarker
{
}
