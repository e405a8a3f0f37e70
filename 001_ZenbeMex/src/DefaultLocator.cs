/// <summary>
/// A DocumentSourceBase whose base constructor receives one fixed StringTable entry.
/// </summary>
internal sealed class DefaultLocator : DocumentSourceBase {
    internal DefaultLocator() : base(StringTable.cgza(1247620372)) {
    }
}
