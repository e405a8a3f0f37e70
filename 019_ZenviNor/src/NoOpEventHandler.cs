/// <summary>
/// Text entity state whose text width read and write steps do nothing.
/// </summary>
internal sealed class NoOpEventHandler : TextEntityState {
    protected override void ReadTextWidth() {
    }
    protected override void WriteTextWidth() {
    }
}
