/// <summary>
/// Matches a node against a name that may carry a prefix. An empty prefix needs an empty node
/// namespace, and one particular prefix compares only the name. Any other prefix is resolved
/// through the style sheet and must equal the node's namespace before the names are compared
/// case-insensitively. Without a prefix, the name is compared against one of two node names, picked
/// by whether a third node value is null.
/// </summary>
internal sealed class PrefixedNameTest : TwoPartItem
{
    public override int Kind
    {
        get
        {
            return 4;
        }
    }
    public override string QualifiedName
    {
        get
        {
            // An empty but non-null prefix still goes through the format string.
            if (GetPrimary() != null)
            {
                return string.Format(StringDecoder.DecodeString(312676409), GetPrimary(), GetSecondary());
            }
            return GetSecondary();
        }
    }
    public override int Specificity
    {
        get
        {
            return 1;
        }
    }
    public override bool __n0f2baddbce88d6ea26cd440a(IDocumentStore node, string mode)
    {
        if (node == null)
        {
            return false;
        }
        string namespaceUri;
        if (GetPrimary() != null)
        {
            if (GetPrimary().Length == 0)
            {
                // Matches only nodes whose namespace value, the one compared with the resolved URI
                // below, is null or empty; the name is not checked.
                return string.IsNullOrEmpty(node.__n80430bd9447d6ffd7b8a6421());
            }
            if (GetPrimary() == StringDecoder.DecodeString(312690867))
            {
                return node.__na78af494edecc66dde0e340c().Equals(GetSecondary(), System.StringComparison.InvariantCultureIgnoreCase);
            }
            // A prefix that does not resolve, or a missing style sheet, gives no match. The URI
            // comparison is case-sensitive, while the name comparison ignores case.
            if (bjmt() != null && bjmt().GetStyleSheet() != null)
            {
                namespaceUri = bjmt().GetStyleSheet().aafp().LookupNamespace(GetPrimary());
                if (namespaceUri != null)
                {
                    if (namespaceUri.Equals(node.__n80430bd9447d6ffd7b8a6421()))
                    {
                        return node.__na78af494edecc66dde0e340c().Equals(GetSecondary(), System.StringComparison.InvariantCultureIgnoreCase);
                    }
                }
            }
            return false;
        }
        string name;
        if (node.__n466c5fdf4688af3bc07e206d() == null)
        {
            name = node.__n4a7564c1716f5164cbd92157();
        }
        else
        {
            name = node.__na78af494edecc66dde0e340c();
        }
        return name.Equals(GetSecondary(), System.StringComparison.InvariantCultureIgnoreCase);
    }
}
