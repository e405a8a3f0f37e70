/// <summary>
/// Matches when the qualified name resolved from the store starts with this object's category, and
/// labels itself by joining the tag name and category between fixed decoded strings.
/// </summary>
internal sealed class TagPrefixMatcher : NamespacedNameBase
{
    #region Methods

    public override string GetLabel()
    {
        return string.Concat(new string[]
        {
            StringDecoder.DecodeString(312676437),
            this.GetTagName(),
            StringDecoder.DecodeString(312677248),
            this.GetCategory(),
            StringDecoder.DecodeString(312676450)
        });
    }

    public override bool IsMatch(IDocumentStore store, string name)
    {
        if (!this.HasQualifiedName(store))
        {
            return false;
        }

        if (string.IsNullOrEmpty(this.GetCategory()))
        {
            return false;
        }

        string qualifiedName = this.ResolveQualifiedName(store);
        if (qualifiedName.Length == 0)
        {
            return false;
        }

        // String.StartsWith with a string argument compares using the current culture.
        return qualifiedName.StartsWith(this.GetCategory());
    }

    #endregion
}
