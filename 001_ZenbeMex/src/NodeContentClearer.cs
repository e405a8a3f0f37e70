/*
 * Removes each node it handles: the node must be a CompositeNode or the cast throws, its children
 * are detached one at a time from the front, and then the node itself is removed.
 */
using ZenbeMex;

internal sealed class NodeContentClearer : NodeRemoverBase
{
    internal NodeContentClearer(params NodeType[] nodeTypes) : base(nodeTypes)
    {
    }

    protected override void ClearChildren(Node node)
    {
        CompositeNode composite = (CompositeNode)node;
        while (composite.FirstChild != null)
            composite.DetachChild(composite.FirstChild);
        composite.Remove();
    }
}
