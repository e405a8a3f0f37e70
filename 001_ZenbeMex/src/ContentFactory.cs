/// <summary>
/// Named content sink whose adapter is a PropertyBag2 built around a rule entry that combines this
/// sink's name, the decorations wrapped in a MergeResult, and the merge flag.
/// </summary>
internal sealed class ContentFactory : ContentSink
{
    internal ContentFactory(string name)
        : base(name, false)
    {
    }

    internal override PropertyBag2 CreateAdapter(DecorationSet decorations, bool merge, bool allowMissingMembers)
    {
        MergeResult filter = new MergeResult(decorations);
        return new PropertyBag2(new RuleEntry(GetName(), filter, merge));
    }
}
