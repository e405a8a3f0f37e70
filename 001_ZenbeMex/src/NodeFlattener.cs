/// <summary>
/// Removes redundant group shapes from a layout tree in two passes. The visit collects every
/// GroupShape4 that IsRedundantGroup accepts. Then each collected group that still has a parent has
/// its children inserted into an ancestor in its place, and is passed to andl. Collecting first
/// keeps the tree unchanged while it is being visited.
/// </summary>
internal sealed class NodeFlattener : NodeVisitor2
{
    private LayoutNode2 root;
    private readonly System.Collections.Generic.List<CompositeNode4> groupsToFlatten = new System.Collections.Generic.List<CompositeNode4>();
    private NodeFlattener(LayoutNode2 root)
    {
        this.root = root;
    }
    public static void Flatten(LayoutNode2 root)
    {
        NodeFlattener flattener = new NodeFlattener(root);
        flattener.Collect();
        flattener.FlattenAll();
    }
    private void Collect()
    {
        root.Visit(this);
    }
    private void FlattenAll()
    {
        foreach (CompositeNode4 group in groupsToFlatten)
        {
            FlattenGroup(group);
        }
    }
    private void FlattenGroup(CompositeNode4 group)
    {
        if (group.andn() == null)
        {
            return;
        }
        if (group.ChildCount() > 0)
        {
            MoveChildrenToAncestor(group);
        }
        group.andl();
    }
    private void MoveChildrenToAncestor(CompositeNode4 group)
    {
        if (group.ChildCount() == 0)
        {
            return;
        }
        // Climbs past parents that are themselves queued for flattening, so the children land in
        // the nearest ancestor that will remain, at the position of the subtree they came from;
        // index++ keeps their original order.
        CompositeNode4 ancestor = group;
        LayoutNode2 child = group;
        while (ancestor.andn() != null)
        {
            child = ancestor;
            ancestor = ancestor.andn();
            if (groupsToFlatten.Contains(ancestor) == false)
            {
                break;
            }
        }
        int index = ancestor.IndexOfChild(child);
        for (int i = 0; i < group.ChildCount(); i++)
        {
            ancestor.InsertChild(index++, group[i]);
        }
    }
    public override void VisitNode(GroupShape4 node)
    {
        if (IsRedundantGroup(node))
        {
            groupsToFlatten.Add((CompositeNode4)node);
        }
    }
    /// <summary>
    /// An empty group without etjh is always redundant; otherwise etjj keeps the group. It is
    /// redundant only with no aifc, no etjh, no non-identity transform and etji false.
    /// </summary>
    private static bool IsRedundantGroup(GroupShape4 node)
    {
        if (node.ChildCount() == 0 && node.etjh() == null)
        {
            return true;
        }
        if (node.etjj())
        {
            return false;
        }
        bool hasTransform = node.aifb() != null && node.aifb().IsIdentity() == false;
        return node.aifc() == null && node.etjh() == null && hasTransform == false && node.etji() == false;
    }
}
