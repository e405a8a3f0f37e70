/// <summary>
/// Reads one bit on initialize and writes a false flag as its default.
/// </summary>
internal class ViewportSetup : BlockControlReader {
    protected override void Initialize() {
        ReadBit();
    }
    protected override void ApplyDefaults() {
        reader.WriteFlag(false);
    }
}
