/// <summary>
/// XML node adding a namespace prefix and URI, both settable, and a qualified name.
/// </summary>
internal interface IXmlElement : IXmlNode
{
    string NamespacePrefix();

    string NamespaceUri();

    void NamespacePrefix(string p0);

    string QualifiedName();

    void SetNamespaceUri(string p0);
}
