/// <summary>
/// An empty type with only a public parameterless constructor.
/// </summary>
internal sealed class EmptyMarker5 {
    public EmptyMarker5() {
    }
}
