/// <summary>
/// Manipulates tree nodes typed only as object, so callers can work with whatever node
/// representation an implementer uses. It creates, copies and selects nodes, reads and changes
/// their names, types, positions, attributes and values, and navigates and edits children by index
/// and through the parent.
/// </summary>
internal interface IObjectAccessor
{
    object SelectNode(IGlyphEntry entry);
    object CreateNode(object payload);
    object CopyNode(object node);
    object SelectRoot();
    object CreateBinding(IGlyphMap map, IGlyphEntry start, IGlyphEntry stop, ReaderException error);
    bool IsCollectionNode(object node);
    void AddChild(object parent, object child);
    /// <summary>
    /// Both AttachNode overloads take the new root first and the old root second; the other
    /// overload accepts an IGlyphEntry as the new root.
    /// </summary>
    object AttachNode(object newRoot, object oldRoot);
    object NormalizeNode(object node);
    int GetNodeId(object node);
    object AttachNode(IGlyphEntry newRoot, object oldRoot);
    /// <summary>
    /// The SelectNode overloads differ by what they take: an entry alone, a type with an entry, a
    /// type with an entry and text, or a type with text.
    /// </summary>
    object SelectNode(int type, IGlyphEntry entry);
    object SelectNode(int type, IGlyphEntry entry, string text);
    object SelectNode(int type, string text);
    int GetPosition(object node);
    void SetPosition(object node, int position);
    string GetNodeName(object node);
    void SetNodeName(object node, string name);
    IGlyphEntry ToQuery(object node);
    void SetNodeAttribute(object node, IGlyphEntry start, IGlyphEntry stop);
    int GetNodeDepth(object node);
    int GetNodeWidth(object node);
    object GetChild(object node, int index);
    void SetChild(object node, int index, object child);
    object DeleteChild(object node, int index);
    int GetChildCount(object node);
    object GetParent(object node);
    void SetValue(object node, object value);
    int GetNodeType(object node);
    void SetNodeType(object node, int type);
    /// <summary>
    /// Replaces the parent's children in the span from startIndex to stopIndex with a single node.
    /// </summary>
    void ReplaceChildren(object parent, int startIndex, int stopIndex, object node);
}
