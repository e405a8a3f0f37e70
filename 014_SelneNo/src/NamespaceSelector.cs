/// <summary>
/// Selects nodes by namespace prefix. A null prefix matches any node, and an empty prefix matches
/// untitled nodes. Other prefixes are resolved to a namespace URI through the context and compared
/// with the node's title.
/// </summary>
internal class NamespaceSelector : NamePairBase {
    public NamespaceSelector(string prefix) : base(prefix, null)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetStart()
    {
        return 1;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetText()
    {
        if (GetFirstValue() != null)
        {
            return string.Format(StringTable.GetString(1522946033), GetFirstValue());
        }

        // Returns the same table string that Matches treats as a match-all prefix.
        return StringTable.GetString(1522930764);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetLength()
    {
        return 0;
    }

    public override bool Matches(IScopedConfig node, string value)
    {
        if (GetFirstValue() != null)
        {
            if (GetFirstValue().Length == 0)
            {
                return string.IsNullOrEmpty(node.GetTitle());
            }

            if (GetFirstValue() == StringTable.GetString(1522930764))
            {
                return true;
            }

            if (GetContext() != null && GetContext().bbhc() != null)
            {
                string namespaceUri = GetContext().bbhc().atqb().LookupNamespace(GetFirstValue());
                // An unresolved prefix, or a missing context or bbhc, falls through to false.
                if (namespaceUri != null)
                {
                    return namespaceUri.Equals(node.GetTitle());
                }
            }

            return false;
        }

        return true;
    }
}
