/// <summary>
/// Pushes a PropertyDictionary over the scope two levels below the current depth. For example,
/// depth 5 wraps GetScopeAtDepth(3). A null reader is ignored, and a depth under 2 throws.
/// </summary>
internal sealed class PenultimateRepeater : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader is null) { return; }
        if (reader.GetScopeDepth() < 2) { throw new System.Exception(ResourceStrings2.GetString(-923435509)); }
        reader.PushItem(new PropertyDictionary(reader.GetScopeAtDepth(reader.GetScopeDepth() - 2)));
    }
}
