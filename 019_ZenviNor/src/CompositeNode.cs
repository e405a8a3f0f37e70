/// <summary>
/// Holds an ordered list of child nodes that callers fill through the live list returned by
/// Children() or replace with SetChildren; Clone copies the whole tree by cloning each child in
/// turn.
/// </summary>
internal sealed class CompositeNode : global::CloneableBase
{
    private readonly global::System.Collections.Generic.List<global::CloneableBase> children;
    public CompositeNode()
    {
        this.children = new global::System.Collections.Generic.List<global::CloneableBase>();
    }
    public override object Clone()
    {
        global::CompositeNode copy = new global::CompositeNode();
        foreach (global::CloneableBase child in this.children)
        {
            // Each child's own Clone makes its copy, so nested nodes are copied recursively; the
            // cast throws if a child's Clone returns something that is not a CloneableBase.
            copy.Children().Add((global::CloneableBase)child.Clone());
        }
        // The copy gets a clone of the shared Defaults2 state, not this node's own drawing state.
        copy.SetDrawingState((global::DrawingState2)global::Defaults2.Clone());
        return copy;
    }
    public global::System.Collections.Generic.IList<global::CloneableBase> Children()
    {
        return this.children;
    }
    public void SetChildren(global::System.Collections.Generic.IList<global::CloneableBase> items)
    {
        // Copying first keeps the call working when items is this node's own list, which Clear
        // would otherwise empty before the loop reads it.
        global::System.Collections.Generic.List<global::CloneableBase> snapshot =
            new global::System.Collections.Generic.List<global::CloneableBase>(items);
        this.children.Clear();
        foreach (global::CloneableBase item in snapshot)
        {
            this.children.Add(item);
        }
    }
}
