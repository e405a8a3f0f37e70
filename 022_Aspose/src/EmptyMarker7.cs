/// <summary>
/// Declares no members, so instances carry no state or behaviour.
/// </summary>
internal sealed class EmptyMarker7
{
}
