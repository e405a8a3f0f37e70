/// <summary>
/// A RecordBase4 built from a HandleSource, adding no members.
/// </summary>
internal sealed class PassthroughNode : RecordBase4
{
    public PassthroughNode(HandleSource source) : base(source)
    {
    }
}
