/// <summary>
/// Holds no state and defines only a parameterless constructor.
/// </summary>
internal sealed class EmptyMarker6 {
    public EmptyMarker6() {
    }
}
