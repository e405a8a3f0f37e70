/// <summary>
/// A class with no state; it has only its parameterless constructor.
/// </summary>
internal sealed class NullSentinel {
    public NullSentinel() {
    }
}
