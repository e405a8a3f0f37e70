/*
 * Abstract tree node that keeps an ordered child list, a parent link and an irv context, which is
 * created fresh when none is passed. AddChild, AddChildren, RemoveChild and ReplaceChild update
 * the child list and the parent links together, and subclasses supply the two visitor entry
 * points.
 */
using System.Collections.Generic;

internal abstract class ContentNode
{
    private ContentNode parent;

    private readonly System.Collections.Generic.List<ContentNode> children = new System.Collections.Generic.List<ContentNode>();

    private readonly irv context;

    protected ContentNode(irv context = null)
    {
        this.context = context ?? new irv();
    }

    public IReadOnlyCollection<ContentNode> GetChildren()
    {
        // Returns the live list rather than a snapshot, so later additions and removals show
        // through.
        return (IReadOnlyCollection<ContentNode>)children;
    }

    public ContentNode GetParent()
    {
        return parent;
    }

    public void SetParent(ContentNode node)
    {
        parent = node;
    }

    public irv GetContext()
    {
        return context;
    }

    public abstract void Visit(fzc visitor);

    public abstract void VisitOov(oov visitor);

    [System.Runtime.CompilerServices.IndexerName("Item")]
    public virtual ContentNode this[int index] => (ContentNode)children[index];

    public virtual void AddChild(ContentNode child)
    {
        children.Add(child);
        child.SetParent(this);
    }

    public virtual void AddChildren(IEnumerable<ContentNode> nodes)
    {
        // nodes is enumerated twice, once by AddRange and once to set the parents, so it has to
        // yield the same items both times.
        children.AddRange(nodes);
        foreach (ContentNode item in nodes)
        {
            item.SetParent(this);
        }
    }

    public void RemoveChild(ContentNode child)
    {
        children.Remove(child);
        child.SetParent(null);
    }

    public void ReplaceChild(ContentNode oldChild, ContentNode newChild)
    {
        int index = children.IndexOf(oldChild);
        // An oldChild that is not in the list leaves the tree unchanged.
        if (index >= 0)
        {
            newChild.SetParent(this);
            children[index] = newChild;
        }
    }

    public int IndexOfChild(ContentNode child)
    {
        return children.IndexOf(child);
    }
}
