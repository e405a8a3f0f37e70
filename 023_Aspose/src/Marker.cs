/// <summary>
/// An empty class with no state or behaviour, only a parameterless constructor.
/// </summary>
internal sealed class Marker {
    public Marker() {
    }
}
