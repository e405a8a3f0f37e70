/// <summary>
/// Describes an element node in the manner of the DOM Element interface: attribute access by plain
/// name or by namespace, attribute nodes, descendant lookup by tag name, ID marking and text
/// content, layered on an entry collection and sibling navigation.
/// </summary>
internal interface IDocumentStore : BaseNode, IEntryCollection2, IHandleSource
{
    string GetTagName();
    string GetAttribute(string name);
    void SetAttribute(string name, string value);
    void RemoveAttribute(string name);
    AttributeNode GetAttributeNode(string name);
    AttributeNode SetAttributeNode(AttributeNode attribute);
    AttributeNode RemoveAttributeNode(AttributeNode attribute);
    IFrameCollection GetElementsByTagName(string name);
    /// <summary>
    /// Getting, removing and testing namespaced attributes pair a namespace URI with a local name,
    /// whereas SetAttributeNs takes a qualified name instead.
    /// </summary>
    string GetAttributeNs(string namespaceUri, string localName);
    void SetAttributeNs(string namespaceUri, string qualifiedName, string value);
    void RemoveAttributeNs(string namespaceUri, string localName);
    AttributeNode GetAttributeNodeNs(string namespaceUri, string localName);
    AttributeNode SetAttributeNodeNs(AttributeNode attribute);
    IFrameCollection GetElementsByTagNameNs(string namespaceUri, string localName);
    bool HasAttribute(string name);
    bool HasAttributeNs(string namespaceUri, string localName);
    IStringMatcher GetSchemaTypeInfo();
    /// <summary>
    /// The three SetId methods mark an attribute as an ID by plain name, by namespace and local
    /// name, or by attribute node.
    /// </summary>
    void SetIdAttribute(string name, bool isId);
    void SetIdAttributeNs(string namespaceUri, string localName, bool isId);
    void SetIdAttributeNode(AttributeNode attribute, bool isId);
    string GetTextContent();
    void SetTextContent(string value);
    string GetLocalName();
    void SetLocalName(string value);
}
