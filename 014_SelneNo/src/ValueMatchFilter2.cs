/// <summary>
/// Matches image content elements that carry a fixed attribute whose value, lowercased with the
/// invariant culture, equals one of two fixed strings. An element without the attribute does not
/// match.
/// </summary>
internal sealed class ValueMatchFilter2 : MimeTypeCheckBase
{
    public override bool IsMatch(IDocumentStore element, string other)
    {
        if (!MimeTypeCheckBase.IsImageContent(element))
            return false;

        if (!element.HasAttribute(StringDecoder.DecodeString(312677046)))
            return false;

        var value = element.GetAttribute(StringDecoder.DecodeString(312677046)).ToLowerInvariant();

        return value.Equals(StringDecoder.DecodeString(312676930)) || value.Equals(StringDecoder.DecodeString(312694656));
    }
}
