/// <summary>
/// CompressionOptions subtype with no fields; its public constructor only runs the base
/// constructor.
/// </summary>
internal sealed class BareContainer : CompressionOptions {
    public BareContainer() {
    }
}
