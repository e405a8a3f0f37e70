/// <summary>
/// An empty sealed class: it declares no members, state or behavior.
/// </summary>
internal sealed class PlaceholderMarker
{
}
