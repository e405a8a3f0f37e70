/// <summary>
/// Empty abstract class: it declares no members and cannot be created directly.
/// </summary>
internal abstract class AbstractMarker
{
}
