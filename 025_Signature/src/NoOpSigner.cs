/// <summary>
/// Type with only an empty constructor and no behaviour.
/// </summary>
internal sealed class NoOpSigner {
    public NoOpSigner() {
    }
}
