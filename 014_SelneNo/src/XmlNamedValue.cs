/// <summary>
/// Tests a named value against an IScopedConfig, using a namespace, local name and optional
/// expected value fixed at construction. With no expected value, Matches checks that the local name
/// is present; otherwise it compares that key's value with Equals, ignoring its string argument and
/// the namespace. GetName joins StringTable pieces around the local name, adding the expected value
/// when one is set. The qualified-name helpers use the plain key when the namespace is null and use
/// a namespace equal to one stored string directly. Any other namespace is resolved through the
/// owner document's namespace manager first.
/// </summary>
internal abstract class XmlNamedValue : DicomElementBase, INameTest, IIdentity
{
    private string namespaceUri;
    private string localName;
    private string expectedValue;

    protected XmlNamedValue(string a, string b, string c)
    {
        namespaceUri = a;
        localName = b;
        expectedValue = c;
    }

    public virtual string NamespaceUri
    {
        get
        {
            return namespaceUri;
        }
    }

    public virtual string LocalName
    {
        get
        {
            return localName;
        }
    }

    public string Value
    {
        get
        {
            return expectedValue;
        }
    }

    public override int GetVersion
    {
        get
        {
            return 10;
        }
    }

    public override short GetId
    {
        get
        {
            return 4;
        }
    }

    public override string GetName
    {
        get
        {
            if (expectedValue == null)
            {
                return StringTable.GetString(1522945202) + localName + StringTable.GetString(1522929931);
            }
            else
            {
                return StringTable.GetString(1522945202) + localName + StringTable.GetString(1522945210) + expectedValue + StringTable.GetString(1522945197);
            }
        }
    }

    public override bool Matches(IScopedConfig a, string b)
    {
        if (expectedValue == null)
        {
            return a.HasKey2(localName);
        }
        else
        {
            return a.GetValue(localName).Equals(expectedValue);
        }
    }

    protected string ResolveQualifiedName(IScopedConfig a)
    {
        if (namespaceUri == null)
        {
            return a.GetValue(LocalName);
        }

        if (NamespaceUri == StringTable.GetString(1522930764))
        {
            return a.Lookup(namespaceUri, LocalName);
        }

        string b = GetOwner().GetDocument().GetNamespaceManager().LookupNamespace(NamespaceUri);

        return a.Lookup(b, LocalName);
    }

    protected bool HasQualifiedName(IScopedConfig a)
    {
        if (namespaceUri == null)
        {
            return a.HasKey2(LocalName);
        }

        if (NamespaceUri == StringTable.GetString(1522930764))
        {
            return a.HasValue2(namespaceUri, LocalName);
        }

        string b = GetOwner().GetDocument().GetNamespaceManager().LookupNamespace(NamespaceUri);

        return a.HasValue2(b, LocalName);
    }
}
