/// <summary>
/// A type with no state or members beyond a public parameterless constructor.
/// </summary>
internal sealed class EmptyMarker {
    public EmptyMarker() {
    }
}
