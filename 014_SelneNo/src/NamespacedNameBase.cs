/// <summary>
/// Represents an attribute condition built from an optional prefix, a local name and an optional
/// expected value. Matches looks up the local name alone. A null value only requires the attribute
/// to exist; otherwise the attribute's value must equal the expected one. The protected helpers
/// turn the prefix into a namespace argument before the lookup, and GetLabel renders the condition
/// from fixed text pieces.
/// </summary>
internal abstract class NamespacedNameBase : HostedComponent, IDescribedItem, IPriorityMatcher
{
    private string _prefix;
    private string _localName;
    private string _value;

    protected NamespacedNameBase(string prefix, string localName, string value)
    {
        _prefix = prefix;
        _localName = localName;
        _value = value;
    }

    public virtual string GetDisplayName()
    {
        return _prefix;
    }

    public virtual string GetLocalName()
    {
        return _localName;
    }

    public string GetCategory()
    {
        return _value;
    }

    public override int GetPriority()
    {
        return 10;
    }

    public override short GetVersion()
    {
        return 4;
    }

    public override string GetLabel()
    {
        // Without an expected value, the label holds only the local name between two fixed pieces.
        if (_value == null)
        {
            return StringDecoder.DecodeString(312676437) + _localName + StringDecoder.DecodeString(312692115);
        }
        string[] parts = new string[5];
        parts[0] = StringDecoder.DecodeString(312676437);
        parts[1] = _localName;
        parts[2] = StringDecoder.DecodeString(312676461);
        parts[3] = _value;
        parts[4] = StringDecoder.DecodeString(312676450);
        return string.Concat(parts);
    }

    public override bool Matches(IDocumentStore store, string context)
    {
        if (_value == null)
        {
            return store.HasAttribute(_localName);
        }
        return store.GetAttribute(_localName).Equals(_value);
    }

    protected string ResolveQualifiedName(IDocumentStore store)
    {
        // There are three cases. No prefix uses a plain lookup. A prefix equal to one fixed string
        // is passed straight through as the namespace. Any other prefix is resolved through the
        // owner document's namespace manager.
        if (_prefix == null)
        {
            return store.GetAttribute(GetLocalName());
        }
        if (GetDisplayName() == StringDecoder.DecodeString(312690867))
        {
            return store.GetAttribute(_prefix, GetLocalName());
        }
        string namespaceUri = GetOwner().GetDocument().GetNamespaceManager().LookupNamespace(GetDisplayName());
        return store.GetAttribute(namespaceUri, GetLocalName());
    }

    protected bool HasQualifiedName(IDocumentStore store)
    {
        // Makes the same three-way choice as ResolveQualifiedName, but only tests for presence.
        if (_prefix == null)
        {
            return store.HasAttribute(GetLocalName());
        }
        if (GetDisplayName() == StringDecoder.DecodeString(312690867))
        {
            return store.HasAttribute(_prefix, GetLocalName());
        }
        string namespaceUri = GetOwner().GetDocument().GetNamespaceManager().LookupNamespace(GetDisplayName());
        return store.HasAttribute(namespaceUri, GetLocalName());
    }
}
