/// <summary>
/// Matches a resolved qualified name that equals the category or starts with it followed by '-'.
/// GetLabel joins fixed strings with the prefix and the category.
/// </summary>
internal sealed class PrefixedNameMatcher : NamespacedNameBase
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetLabel()
    {
        return StringDecoder.DecodeString(312676437) + GetPrefix() + StringDecoder.DecodeString(312676397) + GetCategory() + StringDecoder.DecodeString(312676450);
    }

    public override bool Matches(IDocumentStore store, string ns)
    {
        if (!HasQualifiedName(store))
        {
            return false;
        }

        string localName = ResolveQualifiedName(store);
        if (localName.Length < GetCategory().Length)
        {
            return false;
        }
        else if (localName.Length == GetCategory().Length)
        {
            return localName.Equals(GetCategory());
        }
        else if (localName.IndexOf(GetCategory()) != 0)
        {
            return false;
        }
        else
        {
            // With category "foo", the names "foo" and "foo-bar" match, but "foobar" and
            // "xfoo-bar" do not.
            return localName[GetCategory().Length] == '-';
        }
    }
}
