/// <summary>
/// Empty sealed class with no fields, methods or behaviour.
/// </summary>
internal sealed class ReservedMarker2
{
}
