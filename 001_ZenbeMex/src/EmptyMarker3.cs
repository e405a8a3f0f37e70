/// <summary>
/// Has no members and carries no state or behaviour.
/// </summary>
internal sealed class EmptyMarker3
{
}
