/// <summary>
/// Has no fields and no behaviour beyond its parameterless constructor.
/// </summary>
internal sealed class NoopMarker {
    public NoopMarker() {
    }
}
