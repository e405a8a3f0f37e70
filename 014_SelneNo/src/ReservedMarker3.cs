/// <summary>
/// Empty sealed class with no members or behaviour of its own.
/// </summary>
internal sealed class ReservedMarker3
{
}
