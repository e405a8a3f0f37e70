/// <summary>
/// Pairs a label with an inner ContextBase. It reports NodeKind.Name as its frame kind and gives
/// out the inner context, not the label, as its payload.
/// </summary>
internal sealed class GroupEntry : ContextBase
{
    internal ContextBase inner;
    internal string label;
    internal GroupEntry(string a, ContextBase b)
    {
        label = a;
        inner = b;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override NodeKind CreateFrame()
    {
        return NodeKind.Name;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override object GetPayload()
    {
        GroupEntry a = this;
        return a.inner;
    }
}
