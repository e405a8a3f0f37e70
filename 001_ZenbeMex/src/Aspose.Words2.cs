/// <summary>
/// Message key whose only behavior is passing one fixed table string to the MessageKeyBase
/// constructor.
/// </summary>
internal sealed class DefaultAlgorithm : MessageKeyBase {
    internal DefaultAlgorithm() : base(StringTable.Get(1247617030)) {
    }
}
