/// <summary>
/// Sealed class with no fields and only a parameterless constructor.
/// </summary>
internal sealed class UnusedPlaceholder {
    public UnusedPlaceholder() {
    }
}
