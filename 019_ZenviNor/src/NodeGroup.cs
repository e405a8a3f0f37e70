internal sealed partial class NodeGroup : SceneNode
{
    /// <summary>
    /// Holds the child nodes handed to the constructors.
    /// </summary>
    private readonly System.Collections.Generic.List<SceneNode> children;

    /// <summary>
    /// Both public constructors forward to a three-argument constructor with -1 for the first two
    /// arguments.
    /// </summary>
    public NodeGroup(params SceneNode[] items)
        : this(-1, -1, (System.Collections.Generic.IEnumerable<SceneNode>)items)
    {
    }

    public NodeGroup(System.Collections.Generic.IEnumerable<SceneNode> items)
        : this(-1, -1, items)
    {
    }

    public override EntityKind GetKind()
    {
        return EntityKind.Group;
    }

    /// <summary>
    /// Gets the children.
    /// </summary>
    /// <returns>The child nodes.</returns>
    public System.Collections.Generic.List<SceneNode> GetChildren()
    {
        // Returns the stored list itself, so changes made by callers affect this group.
        return children;
    }
}
