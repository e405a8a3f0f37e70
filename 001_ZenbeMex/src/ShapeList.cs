/// <summary>
/// An ordered child list of one owner element that keeps each node's own links in step with the
/// list. Every held node has its Frame set to the owner, and its ParentNode and NextNode point to
/// its previous and next neighbour. Append, Insert and Remove rewire those links before changing
/// the backing list. GroupRange uses Remove, a new ElementBase4 and Insert to move a run of nodes
/// into a group.
/// </summary>
internal sealed class ShapeList : ObjectCollectionBase, System.Collections.Generic.IEnumerable<LayoutNode9>, System.Collections.IEnumerable {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.List<LayoutNode9> items;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [ZenbeMex.XAttr.OwnerReference]
    private readonly ElementBase4 owner;
    internal ShapeList(ElementBase4 owner) {
        items = new System.Collections.Generic.List<LayoutNode9>();
        this.owner = owner;
    }
    /// <summary>
    /// The old last node points forward to the new one, which points back to it and has no next
    /// node. In an empty list the back link is null.
    /// </summary>
    public void Append(LayoutNode9 node) {
        node.Frame(owner);
        LayoutNode9 last;
        if (items.Count > 0) {
            last = items[items.Count - 1];
            last.NextNode(node);
        } else {
            last = null;
        }
        node.ParentNode(last);
        node.NextNode(null);
        items.Add(node);
    }
    /// <summary>
    /// The index must lie in 0..Count, and the neighbours on each side are linked to the node.
    /// </summary>
    public void Insert(int index, LayoutNode9 node) {
        node.Frame(owner);
        if (index > 0) {
            LayoutNode9 before = items[index - 1];
            before.NextNode(node);
            node.ParentNode(before);
        }
        if (index < items.Count) {
            LayoutNode9 after = items[index];
            after.ParentNode(node);
            node.NextNode(after);
        }
        items.Insert(index, node);
    }
    /// <summary>
    /// The neighbours are joined to each other before the node's frame and links are cleared, and
    /// the list removal comes last.
    /// </summary>
    public void Remove(LayoutNode9 node) {
        if (node.ParentNode() != null) {
            node.ParentNode().NextNode(node.NextNode());
        }
        if (node.NextNode() != null) {
            node.NextNode().ParentNode(node.ParentNode());
        }
        node.Frame(null);
        node.ParentNode(null);
        node.NextNode(null);
        items.Remove(node);
    }
    public ElementBase4 FindByName(string name) {
        ElementBase4 result = null;
        foreach (LayoutNode9 node in items) {
            if (node is ElementBase4 && ((ElementBase4)node).Name() == name) {
                result = (ElementBase4)node;
                break;
            }
        }
        return result;
    }
    /// <summary>
    /// Items A, B, C, D with start 1 and count 2 end up as A, group(B, C), D. CopyTo throws for an
    /// out-of-range span before anything changes, and a count of 0 inserts an empty group at start.
    /// </summary>
    public ElementBase4 GroupRange(string name, int start, int count) {
        LayoutNode9[] nodes = new LayoutNode9[count];
        items.CopyTo(start, nodes, 0, count);
        int i;
        for (i = 0; i < count; i++) {
            Remove(nodes[i]);
        }
        ElementBase4 group = new ElementBase4(name);
        for (int j = 0; j < count; j++) {
            group.Children().Append(nodes[j]);
        }
        Insert(start, group);
        return group;
    }
    public void TrimExcess() {
        items.TrimExcess();
    }
    public int IndexOf(LayoutNode9 node) {
        return items.IndexOf(node);
    }
    public int Count() {
        return items.Count;
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public LayoutNode9 this[int index] {
        get {
            return items[index];
        }
    }
    public System.Collections.Generic.IEnumerator<LayoutNode9> GetEnumerator() {
        return items.GetEnumerator();
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return GetEnumerator();
    }
}
