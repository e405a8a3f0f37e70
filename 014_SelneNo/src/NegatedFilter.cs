/// <summary>
/// Matches exactly when the wrapped filter does not; its label combines a fixed name with the inner
/// filter's name.
/// </summary>
internal sealed class NegatedFilter : LabeledValue
{
    private ResourceReferenceBase _inner;

    public NegatedFilter(ResourceReferenceBase inner) : base(StringDecoder.DecodeString(312677370))
    {
        _inner = inner;
    }

    public override bool Matches(IDocumentStore store, string context)
    {
        return !_inner.Matches(store, context);
    }

    public override void SetOwner(CssRuleBase rule)
    {
        // The owning rule reaches the inner filter first, then this one.
        _inner.SetStyle(rule);
        base.SetOwner(rule);
    }

    public override string GetLabel()
    {
        return string.Format(StringDecoder.DecodeString(312677361), StringDecoder.DecodeString(312677370), _inner.GetName());
    }
}
