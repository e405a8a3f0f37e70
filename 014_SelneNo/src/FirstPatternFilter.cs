/// <summary>
/// Accepts a store only when it passes IsImageContent and also carries one fixed attribute.
/// </summary>
internal sealed class FirstPatternFilter : MimeTypeCheckBase
{
    public override bool Matches(IDocumentStore store, string context)
    {
        if (!MimeTypeCheckBase.IsImageContent(store))
        {
            return false;
        }
        return store.HasAttribute(StringDecoder.DecodeString(312677704));
    }
}
