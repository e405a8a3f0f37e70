/// <summary>
/// Visits text values and builds a WildcardFilter2 for each. The two low bits of flags are passed
/// as its mode, and the flag bit 4 decides whether the context's annotations are passed or null.
/// </summary>
internal sealed class EntryFactory : ValueVisitor
{
    private readonly int
    flags;
    internal EntryFactory(int flags)
    {
        this.flags = flags;
    }
    public override ValueMatcher VisitText(byte kind, SortKey key, EvalContext context)
    {
        return new WildcardFilter2(kind, key, flags & 3, ((flags & 4) != 0 ? context.Settings.Annotations : null));
    }
    public override ValueMatcher VisitTextValue(byte kind, string text, EvalContext context)
    {
        return new WildcardFilter2(kind, text, flags & 3, ((flags & 4) != 0 ? context.Settings.Annotations : null));
    }
}
