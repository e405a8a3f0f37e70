/// <summary>
/// Sealed class holding no state, with only a public constructor.
/// </summary>
internal sealed class EmptyContext {
    public EmptyContext() {
    }
}
