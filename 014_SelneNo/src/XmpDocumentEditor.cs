/// <summary>
/// Edits an XML document that hangs off the first element with a given tag name, treating the
/// elements and attributes below it as properties keyed by name and namespace. Lookups go from
/// SelectNodesInNamespace to SelectNodes, which filters by name, to FindNode, which takes the first
/// match. Removal, replacement and adding all start from FindNode. SetProperty removes the property
/// on a null value, replaces the content of an existing node, or falls through to AddProperty.
/// RegisterNamespaces walks the same tree and adds a package for each namespace not yet known.
/// </summary>
internal sealed class XmpDocumentEditor
{
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]

private readonly System.Xml.XmlDocument document;
public XmpDocumentEditor(System.Xml.XmlDocument document) {
ccb.aeru(document, ResourceStrings.abpd(-1713430809));
this.document = document; 
}
/// <summary>
/// Builds a fresh document with a root element holding one child in the same namespace, and the
/// prefix and namespaceUri are recorded on that child through XmlHelper. XmlResolver is null, so
/// the document does not resolve external resources.
/// </summary>
public XmpDocumentEditor(string prefix, string namespaceUri) {
System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument() { XmlResolver = (System.Xml.XmlResolver) null, 
PreserveWhitespace = false };
System.Xml.XmlElement rdfElement = xmlDocument.CreateElement(ResourceStrings.abpd(-1713430887), ResourceStrings.abpd(-1713430897));
System.Xml.XmlElement descriptionElement = xmlDocument.CreateElement(ResourceStrings.abpd(-1713430951), ResourceStrings.abpd(-1713430897));
// AddProperty looks for the same resource string plus prefix as an attribute name on description
// elements when it picks a target.
XmlHelper.SetProcessingInstruction(descriptionElement, ResourceStrings.abpd(-1713430969) + prefix, namespaceUri, null);
((System.Xml.XmlNode) rdfElement).AppendChild((System.Xml.XmlNode) descriptionElement);
((System.Xml.XmlNode) xmlDocument).AppendChild((System.Xml.XmlNode) rdfElement);
document = xmlDocument; 
}
public System.Xml.XmlDocument GetDocument() {
return this.document;
}
public System.Xml.XmlElement GetRdfElement() {
return this.FindRdfElement();
}
public void RegisterNamespaces(System.Collections.Generic.Dictionary<string, SelneNo.Xmp.XmpPackage> packages)
{
foreach (System.Xml.XmlNode node in ((System.Xml.XmlNode) this.GetRdfElement()).ChildNodes)
{
    CollectNamespaces(node, packages);
}
}
public void RemoveAll(string namespaceUri)
{
// Copies the matches into a list first, because removing nodes while the lazy iterator walks the
// tree would change the tree it is enumerating.
System.Collections.Generic.List<System.Xml.XmlNode> nodes = new System.Collections.Generic.List<System.Xml.XmlNode>(this.SelectNodesInNamespace(namespaceUri));
foreach (System.Xml.XmlNode node in nodes)
{
    RemoveNode(node);
}
}
public bool TryRemove(string name, string namespaceUri)
{
System.Xml.XmlNode node = this.FindNode(name, namespaceUri);
bool notFound = node == null;
bool removed;
if (notFound)
    removed = false;
else
    removed = RemoveNode(node) != null;
return removed;
}
public System.Collections.Generic.IEnumerable<System.Xml.XmlNode> SelectNodes(string name, string namespaceUri)
{
foreach (System.Xml.XmlNode node in this.SelectNodesInNamespace(namespaceUri))
{
    // Compares the qualified Name, so name must carry the document's prefix: "p:title" does not
    // match a node written as "x:title".
    if (node.Name == name)
        yield return node;
}
}
public System.Collections.Generic.IEnumerable<System.Xml.XmlNode> SelectNodesInNamespace(string namespaceUri)
{
// Yields matching elements and also their matching attributes. A null or empty namespaceUri
// matches every node.
foreach (System.Xml.XmlNode node in XmlHelper.GetDescendantNodes((System.Xml.XmlNode) this.GetRdfElement(), false))
{
    if (MatchesNamespace(node, namespaceUri))
        yield return node;
    System.Xml.XmlAttributeCollection attributes = node.Attributes;
    if (attributes == null)
        continue;
    foreach (System.Xml.XmlNode attribute in (System.Xml.XmlNamedNodeMap) attributes)
    {
        if (MatchesNamespace(attribute, namespaceUri))
            yield return attribute;
    }
}
}
public void SetProperty(string name, object value, string typeHint, string namespaceUri)
{
if (value == null)
    this.TryRemove(name, namespaceUri);
else
{
    System.Xml.XmlNode existing = this.FindNode(name, namespaceUri);
    if (existing == null)
        this.AddProperty(name, value, typeHint, namespaceUri);
    else
    {
        System.Xml.XmlElement importedElement;
        XmlHelper.TryImportElement(value, name, namespaceUri, this.GetDocument(), out importedElement);
        // When the value imports as an element, the first child of the imported property becomes
        // the new content. Otherwise ReplaceValue falls back to the value's text.
        ReplaceValue(existing, value, importedElement != null ? ((System.Xml.XmlNode) importedElement).FirstChild.FirstChild : null);
    }
}
}
public void AddProperty(string name, object value, string typeHint, string namespaceUri)
{
System.Xml.XmlNode existing = this.FindNode(name, namespaceUri);
System.Xml.XmlElement importedElement;
XmlHelper.TryImportElement(value, name, namespaceUri, this.GetDocument(), out importedElement);
// Imported children are appended only when an element already exists and the value imports as an
// element. Otherwise a new property is written onto a description element.
bool appendToExisting = existing != null && existing.NodeType == System.Xml.XmlNodeType.Element && importedElement != null;
if (appendToExisting)
{
    // ToList takes a snapshot, because AppendChild moves each node out of the imported element and
    // would otherwise shift the live ChildNodes list during the loop.
    foreach (System.Xml.XmlNode item in System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<System.Xml.XmlNode>(((System.Xml.XmlNode) importedElement).ChildNodes[0].ChildNodes)))
    {
        existing.AppendChild((System.Xml.XmlNode) item);
    }
}
else
{
    // The text before the first colon is the prefix, so "p:title" gives the resource string plus
    // "p". A name without a colon uses the whole name.
    string[] nameParts = name.Split(new char[] { ':' });
    string prefixAttributeName = ResourceStrings.abpd(-1713430969) + nameParts[0];
    System.Xml.XmlNodeList descriptions = this.GetRdfElement().GetElementsByTagName(ResourceStrings.abpd(-1713430951));
    // Defaults to the first description element and switches to the first one whose prefix
    // attribute or own namespace equals namespaceUri. With no description elements,
    // descriptions[0] is null and target stays null.
    System.Xml.XmlElement target = (System.Xml.XmlElement) descriptions[0];
    foreach (System.Xml.XmlNode description in descriptions)
    {
        System.Xml.XmlAttribute prefixAttribute = description.Attributes?[prefixAttributeName];
        bool matches = (prefixAttribute != null ? ((System.Xml.XmlNode) prefixAttribute).Value : null) == namespaceUri || description.NamespaceURI == namespaceUri;
        if (matches)
        {
            target = (System.Xml.XmlElement) description;
            break;
        }
    }
    // Any exception while recording the prefix is swallowed, so the property write below still
    // runs.
    try
    {
        XmlHelper.SetProcessingInstruction(target, prefixAttributeName, namespaceUri, null);
    }
    catch
    {
    }
    try
    {
        if (importedElement == null)
        {
            // Without an imported element, the value's ToString text is written under name in the
            // namespace.
            XmlHelper.SetProcessingInstruction(target, name, value != null ? value.ToString() : null, namespaceUri);
        }
        else
        {
            System.Xml.XmlNode newChild = ((System.Xml.XmlNode) importedElement).ChildNodes[0];
            ((System.Xml.XmlNode) target).AppendChild(newChild);
        }
    }
    catch (System.Xml.XmlException ex)
    {
        // XML errors surface as FormatException with the original as the inner exception, and
        // other exception types pass through unchanged.
        throw new System.FormatException(ResourceStrings.abpd(-1713430924), (System.Exception) ex);
    }
}
}
/// <summary>
/// Returns the first match only, and the lazy SelectNodes stops walking the tree once it has been
/// found.
/// </summary>
public System.Xml.XmlNode FindNode(string name, string namespaceUri)
{
foreach (System.Xml.XmlNode node in this.SelectNodes(name, namespaceUri))
{
    return node;
}
return null;
}
private static bool MatchesNamespace(System.Xml.XmlNode node, string namespaceUri)
{
return string.IsNullOrEmpty(namespaceUri) || node.NamespaceURI == namespaceUri;
}
private static void ReplaceValue(System.Xml.XmlNode node, object value, System.Xml.XmlNode newChild)
{
string text = null;
if (newChild == null)
{
    // Text is used only when there is no replacement node: a string as is, any other object
    // through ToString, and null as an empty string.
    text = value as string ?? (value != null ? value.ToString() : null) ?? string.Empty;
}
// Nodes other than elements and attributes are left unchanged.
switch (node.NodeType)
{
    case System.Xml.XmlNodeType.Element:
        while (node.HasChildNodes)
            node.RemoveChild(node.FirstChild);
        if (newChild != null)
            node.AppendChild(newChild);
        else
            node.InnerText = text;
        break;
    case System.Xml.XmlNodeType.Attribute:
        node.Value = text;
        break;
}
}
private static System.Xml.XmlNode RemoveNode(System.Xml.XmlNode node)
{
System.Xml.XmlNode removed;
switch (node.NodeType)
{
    case System.Xml.XmlNodeType.Element:
        removed = node.ParentNode.RemoveChild(node);
        break;
    case System.Xml.XmlNodeType.Attribute:
        System.Xml.XmlAttribute attribute = (System.Xml.XmlAttribute) node;
        // An attribute has no ParentNode, so removal goes through its owner element's attribute
        // collection.
        removed = ((System.Xml.XmlNode) attribute.OwnerElement).Attributes.Remove(attribute);
        break;
    default:
        removed = null;
        break;
}
return removed;
}
/// <summary>
/// Recurses only through element children and ignores text and other nodes. Each element's own
/// namespace is registered before those of its attributes.
/// </summary>
private static void CollectNamespaces(System.Xml.XmlNode node, System.Collections.Generic.Dictionary<string, SelneNo.Xmp.XmpPackage> packages)
{
if (node.NodeType != System.Xml.XmlNodeType.Element)
    return;
RegisterNamespace(node, packages);
foreach (System.Xml.XmlNode attribute in (System.Xml.XmlNamedNodeMap) node.Attributes)
    RegisterNamespace(attribute, packages);
foreach (System.Xml.XmlNode child in node.ChildNodes)
{
    bool isElement = child.NodeType == System.Xml.XmlNodeType.Element;
    if (isElement)
        CollectNamespaces(child, packages);
}
}
private static void RegisterNamespace(System.Xml.XmlNode node, System.Collections.Generic.Dictionary<string, SelneNo.Xmp.XmpPackage> packages)
{
string namespaceUri = node.NamespaceURI;
// Skips namespaces already in packages and three fixed ones. This also prevents a second Add for a
// namespace seen earlier in the walk, since Dictionary.Add throws on a duplicate key.
bool known = packages.ContainsKey(namespaceUri) || namespaceUri == ResourceStrings.abpd(-1713430897) || namespaceUri == ResourceStrings.abpd(-1713431013) || namespaceUri == ResourceStrings.abpd(-1713430994);
if (!known)
{
string prefix = eva.auqk(node.Prefix);
// Nodes whose processed prefix or namespace is empty are not registered.
bool incomplete = string.IsNullOrEmpty(prefix) || string.IsNullOrEmpty(namespaceUri);
if (!incomplete)
{
SelneNo.Xmp.XmpPackage package = eqw.atpb(prefix, namespaceUri, false);
packages.Add(namespaceUri, package);
}
}
}
private System.Xml.XmlElement FindRdfElement()
{
// Only the first matching element is returned. A document without one raises InvalidDataException,
// which the lookups and edits above propagate.
foreach (System.Xml.XmlNode node in this.GetDocument().GetElementsByTagName(ResourceStrings.abpd(-1713430887)))
{
    return (System.Xml.XmlElement) node;
}
throw new System.IO.InvalidDataException(ResourceStrings.abpd(-1713430582));
}
}
