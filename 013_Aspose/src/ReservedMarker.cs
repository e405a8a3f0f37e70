/// <summary>
/// An empty sealed class with no fields, members or behaviour.
/// </summary>
internal sealed class ReservedMarker {
}
