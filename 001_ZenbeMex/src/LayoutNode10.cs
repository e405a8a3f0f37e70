/// <summary>
/// Node of a layout tree that holds its child nodes in Children and a LayoutState created with a
/// back-reference to the node. The traversal methods include only nodes whose Parent is set, and
/// they skip a parentless node together with its whole subtree.
/// </summary>
internal sealed class LayoutNode10 {
    public ILayoutInfo Parent;
    public ChildItem Head;
    public ChildItem Tail;
    public System.Collections.Generic.List<ChildItem> Items;
    public OwnerRef2 Metrics;
    public PortSide Style;
    public TableNode Format;
    public PropertyBag Border;
    public PropertyBag Shadow;
    [ZenbeMex.XAttr.NonSerializedReference]
    public LayoutNode10 Container;
    public readonly LayoutState Layout;
    public readonly System.Collections.Generic.List<LayoutNode10> Children = new System.Collections.Generic.List<LayoutNode10>();
    public RunNode Spacing = RunNode.CreateDefault();
    public FieldNode Padding = FieldNode.CreateDefault();
    public readonly System.Collections.Generic.List<Keyframe> Annotations = new System.Collections.Generic.List<Keyframe>();
    public LayoutNode10() {
        Layout = new LayoutState(this);
    }
    /// <summary>
    /// With root A and children B and C, pre-order gives A, B, C and post-order gives B, C, A. A
    /// parentless node returns an empty list.
    /// </summary>
    public System.Collections.Generic.IEnumerable<LayoutNode10> CollectDescendants(bool preOrder) {
        System.Collections.Generic.List<LayoutNode10> result = new System.Collections.Generic.List<LayoutNode10>();
        if (!HasParent()) {
            return result;
        }
        if (preOrder) {
            result.Add(this);
        }
        foreach (LayoutNode10 child in Children) {
            result.AddRange(child.CollectDescendants(preOrder));
        }
        if (!preOrder) {
            result.Add(this);
        }
        return result;
    }
    /// <summary>
    /// Never includes this node itself. When directOnly is false, it walks depth-first and lists
    /// each child before that child's own descendants.
    /// </summary>
    public System.Collections.Generic.IEnumerable<LayoutNode10> CollectChildren(bool directOnly) {
        System.Collections.Generic.List<LayoutNode10> result = new System.Collections.Generic.List<LayoutNode10>();
        foreach (LayoutNode10 child in Children) {
            if (child.HasParent()) {
                result.Add(child);
                if (!directOnly) {
                    result.AddRange(child.CollectChildren(false));
                }
            }
        }
        return result;
    }
    public bool HasParent() {
        return Parent != null;
    }
}
