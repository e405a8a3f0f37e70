/// <summary>
/// Declares no members and carries no data or behaviour.
/// </summary>
internal sealed class EmptyMarker2
{
}
