/// <summary>
/// Empty sealed class whose only member is a parameterless constructor.
/// </summary>
internal sealed class EmptyHelper2 {
    public EmptyHelper2() {
    }
}
