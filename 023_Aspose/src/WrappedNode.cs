/// <summary>
/// Adds nothing to EmfRecordRenderer beyond a sealed constructor.
/// </summary>
internal sealed class WrappedNode : EmfRecordRenderer
{
    public WrappedNode(HandleSource source) : base(source) { }
}
