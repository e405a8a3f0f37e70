using System.Collections.Generic;

/// <summary>
/// A value node that keeps three lists: collected indices, child nodes and linked nodes.
/// ResolveLinks fills them by matching the base node's indices against a lookup of nodes. Equality
/// adds an element-wise comparison of all three lists to the base comparison.
/// </summary>
internal sealed class EntityGroup2 : ValueNode {
    private List<int> indices = new List<int>();
    private List<ValueNode> children = new List<ValueNode>();
    private List<ValueNode> links = new List<ValueNode>();
    public EntityGroup2() {
    }
    public List<int> GetIndices2() {
        return indices;
    }
    public void SetIndices2(List<int> value) {
        indices = value;
    }
    public List<ValueNode> GetChildren() {
        return children;
    }
    public void SetChildren(List<ValueNode> value) {
        children = value;
    }
    public List<ValueNode> GetLinks() {
        return links;
    }
    public void SetLinks(List<ValueNode> value) {
        links = value;
    }
    public override string GetTypeName() {
        return ResourceStrings2.GetString(-923330640);
    }
    /// <summary>
    /// Keeps only indices that are in the map and whose node is exactly a PositionedItem, so
    /// subclasses fail the GetType test. Each kept index is appended to the collected indices, and
    /// the item then gathers its references into this group.
    /// </summary>
    public void ResolveLinks(Dictionary<int, ValueNode> nodes) {
        foreach (int index in GetIndices()) {
            if (!nodes.ContainsKey(index)) {
                continue;
            }
            ValueNode node = nodes[index];
            if (node.GetType() != typeof(PositionedItem)) {
                continue;
            }
            GetIndices2().Add(index);
            ((PositionedItem)node).CollectReferences(nodes, this);
        }
    }
    public override bool Equals(object obj) {
        if (!base.Equals(obj)) {
            return false;
        }
        EntityGroup2 other = obj as EntityGroup2;
        if (other == null) {
            return false;
        }
        return ValueNode.SequenceEquals<int>(indices, other.indices) && ValueNode.SequenceEquals<ValueNode>(children, other.children) && ValueNode.SequenceEquals<ValueNode>(links, other.links);
    }
    /// <summary>
    /// Uses only the base hash, which stays consistent with Equals because Equals first requires
    /// base equality.
    /// </summary>
    public override int GetHashCode() {
        return base.GetHashCode();
    }
}
