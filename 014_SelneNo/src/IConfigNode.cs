/// <summary>
/// Tree-node contract over IFontSource. A node exposes its name, path, owner, schema, attributes,
/// metadata, text, namespace data and named properties, and supports structural edits, containment
/// and ancestry tests, and diffing against another node. The child, next, previous and last links
/// return IConfigNode, so a caller can walk the tree without casting, while GetParent returns
/// NodeKind2 rather than a node.
/// </summary>
internal interface IConfigNode : IFontSource
{
    string GetName();
    string GetPath();
    void SetPath(string path);
    NodeKind2 GetParent();
    IConfigNode GetOwner();
    SchemaInfo GetSchema();
    IConfigNode GetChild();
    IConfigNode GetNext();
    IConfigNode GetPrevious();
    IConfigNode GetLast();
    INodeList GetAttributes();
    IDocumentModel GetMetadata();
    /// <summary>
    /// Merge and Combine both take two nodes as arguments instead of acting only on this one, and
    /// each returns an IConfigNode.
    /// </summary>
    IConfigNode Merge(IConfigNode first, IConfigNode second);
    IConfigNode Combine(IConfigNode first, IConfigNode second);
    IConfigNode Attach(IConfigNode node);
    IConfigNode Detach(IConfigNode node);
    bool IsEmpty();
    IConfigNode WithFlag(bool flag);
    void Clear();
    bool HasValue(string key, string value);
    string GetTitle();
    string GetNamespace();
    void SetNamespace(string value);
    string GetPrefix();
    bool IsReadOnly();
    string GetUri();
    /// <summary>
    /// Diff compares this node with another and returns the result as a NodeDiff value, rather than
    /// as a bool.
    /// </summary>
    NodeDiff Diff(IConfigNode other);
    string GetText();
    void SetText(string text);
    bool Contains(IConfigNode node);
    string Lookup2(string key);
    bool HasKey(string key);
    string ResolveKey(string key);
    bool IsDescendantOf(IConfigNode node);
    object GetProperty(string name, string ns);
    object SetProperty(string name, object value, IBinder binder);
    object RemoveProperty(string name);
}
