/// <summary>
/// Base visitor that gives each of its node types an empty virtual EnterNode hook and, for all but
/// ArchiveEntryNode, a matching LeaveNode hook. Subclasses override only the hooks they need and
/// inherit do-nothing behaviour for the rest. Because the hooks are overloads rather than a single
/// virtual method, which hook runs is chosen from the argument's static type at the call site, not
/// its runtime type. The class holds no state, and a plain instance ignores every node passed to
/// it.
/// </summary>
internal class ElementVisitor2
{
    public virtual void EnterNode(ElementNode3 node)
    {
    }

    public virtual void LeaveNode(ElementNode3 node)
    {
    }

    public virtual void EnterNode(VisitableNode7 node)
    {
    }

    public virtual void LeaveNode(VisitableNode7 node)
    {
    }

    public virtual void EnterNode(ElementIndexNode node)
    {
    }

    public virtual void LeaveNode(ElementIndexNode node)
    {
    }

    public virtual void EnterNode(VisitableNode4 node)
    {
    }

    public virtual void LeaveNode(VisitableNode4 node)
    {
    }

    public virtual void EnterNode(ArchiveEntryNode node)
    {
    }

    public virtual void EnterNode(ListSpec node)
    {
    }

    public virtual void LeaveNode(ListSpec node)
    {
    }

    public virtual void EnterNode(TraversableNode node)
    {
    }

    public virtual void LeaveNode(TraversableNode node)
    {
    }

    public virtual void EnterNode(VisitableNode2 node)
    {
    }

    public virtual void LeaveNode(VisitableNode2 node)
    {
    }

    public virtual void EnterNode(VisitableElement2 node)
    {
    }

    public virtual void LeaveNode(VisitableElement2 node)
    {
    }

    public virtual void EnterNode(TextNode node)
    {
    }

    public virtual void LeaveNode(TextNode node)
    {
    }

    public virtual void EnterNode(VisitableNode3 node)
    {
    }

    public virtual void LeaveNode(VisitableNode3 node)
    {
    }

    public virtual void EnterNode(FlagsNode node)
    {
    }

    public virtual void LeaveNode(FlagsNode node)
    {
    }

    public virtual void EnterNode(ScopedNode node)
    {
    }

    public virtual void LeaveNode(ScopedNode node)
    {
    }

    public virtual void EnterNode(ElementNode node)
    {
    }

    public virtual void LeaveNode(ElementNode node)
    {
    }

    public virtual void EnterNode(VisitableElement node)
    {
    }

    public virtual void LeaveNode(VisitableElement node)
    {
    }

    public virtual void EnterNode(VisitableNode node)
    {
    }

    public virtual void LeaveNode(VisitableNode node)
    {
    }

    public virtual void EnterNode(NamedNode2 node)
    {
    }

    public virtual void LeaveNode(NamedNode2 node)
    {
    }

    public virtual void EnterNode(StorageHolder node)
    {
    }

    public virtual void LeaveNode(StorageHolder node)
    {
    }

    public virtual void EnterNode(VisitableNode5 node)
    {
    }

    public virtual void LeaveNode(VisitableNode5 node)
    {
    }

    public virtual void EnterNode(VisitableNode6 node)
    {
    }

    public virtual void LeaveNode(VisitableNode6 node)
    {
    }
}
