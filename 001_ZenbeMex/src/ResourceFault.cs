/// <summary>
/// Passes a fixed StringTable2 string to DefaultLayoutBase and adds no other behaviour.
/// </summary>
internal sealed class ResourceFault : DefaultLayoutBase {
    internal ResourceFault() : base(StringTable2.Lookup(-2076438561)) {
    }
}
