/// <summary>
/// Has no fields or members beyond its empty constructor.
/// </summary>
[Label]
internal sealed class EmptyMarker23 {
    public EmptyMarker23() {
    }
}
