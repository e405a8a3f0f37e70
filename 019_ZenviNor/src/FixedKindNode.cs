/// <summary>
/// Element source whose GetElement always reports NodeKind6.Token, the kind that
/// KindAwareSelector.WithFilter checks for.
/// </summary>
internal sealed class FixedKindNode : ElementSource2
{
    internal override NodeKind6 GetElement()
    {
        return (NodeKind6.Token);
    }
}
