/// <summary>
/// Accepts a store only if IsImageContent holds for it and it has one fixed attribute, checked in
/// that order.
/// </summary>
internal sealed class SecondPatternFilter : MimeTypeCheckBase
{
    public override bool Matches(IDocumentStore store, string context)
    {
        if (!MimeTypeCheckBase.IsImageContent(store))
        {
            return false;
        }
        return store.HasAttribute(StringDecoder.DecodeString(312677750));
    }
}
