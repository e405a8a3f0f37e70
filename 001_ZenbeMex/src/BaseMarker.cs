/// <summary>
/// Abstract type that declares no members of its own.
/// </summary>
internal abstract class BaseMarker {
}
