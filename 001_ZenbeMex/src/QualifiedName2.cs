/// <summary>
/// Immutable name made of a namespace URI, a local name and a prefix, compared by value on all
/// three parts. The local name is lower-cased on construction, so equality and hashing ignore its
/// case. The With... methods build new instances rather than changing this one.
/// </summary>
internal sealed class QualifiedName2
{
    private readonly string namespaceUri;
    private readonly string localName;
    private readonly string prefix;

    internal QualifiedName2(string namespaceUriValue, string localNameValue, string prefixValue)
    {
        namespaceUri = namespaceUriValue;
        // ToLowerInvariant keeps casing culture-independent, so "Div" and "div" give equal names,
        // and a null local name throws here.
        localName = localNameValue.ToLowerInvariant();
        prefix = prefixValue;
    }

    internal QualifiedName2 WithoutPrefix()
    {
        return WithoutPrefix(string.Empty);
    }

    internal QualifiedName2 WithoutPrefix(string lang)
    {
        // The lang argument becomes the new local name and is lower-cased in turn; the namespace
        // is kept and the prefix is set to empty.
        return new QualifiedName2(NamespaceUri(), lang, string.Empty);
    }

    internal QualifiedName2 WithPrefix()
    {
        return WithPrefix(string.Empty);
    }

    internal QualifiedName2 WithPrefix(string lang)
    {
        return new QualifiedName2(NamespaceUri(), lang, Prefix());
    }

    public override bool Equals(object obj)
    {
        bool r = false;

        if (obj == null)
            r = false;
        else if ((object)this == obj)
            r = true;
        else if (GetType() != obj.GetType())
            r = false;
        else
        {
            QualifiedName2 df2 = (QualifiedName2) obj;

            if (NamespaceUri() == df2.NamespaceUri() && LocalName() == df2.LocalName() && Prefix() == df2.Prefix())
                r = true;
        }

        return r;
    }

    public override int GetHashCode()
    {
        int hash = -150566884;

        // Null parts add 0, and the hash uses the same three fields as Equals, so equal names give
        // equal hashes.
        hash = hash + ((NamespaceUri() == null) ? 0 : NamespaceUri().GetHashCode());
        hash = hash * -1521134295 + ((LocalName() == null) ? 0 : LocalName().GetHashCode());
        hash = hash * -1521134295 + ((Prefix() == null) ? 0 : Prefix().GetHashCode());

        return hash;
    }

    internal bool IsPrefixOnly()
    {
        return StringHelper.dwlf(NamespaceUri()) && !StringHelper.dwlf(Prefix());
    }

    internal bool IsEmpty()
    {
        return StringHelper.dwlf(NamespaceUri()) && StringHelper.dwlf(Prefix());
    }

    internal string NamespaceUri()
    {
        return namespaceUri;
    }

    internal string LocalName()
    {
        return localName;
    }

    internal string Prefix()
    {
        return prefix;
    }
}
