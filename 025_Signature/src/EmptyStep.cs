/// <summary>
/// Type with only an empty constructor and no state or behaviour.
/// </summary>
internal sealed class EmptyStep {
    public EmptyStep() {
    }
}
