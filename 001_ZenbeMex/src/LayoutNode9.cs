/*
 * Base for nodes in a linked layout tree: each node keeps a frame, a parent link and a
 * next-sibling link, and subclasses implement Apply for a visitor. Depth counts parent links up to
 * the root. ShallowCopy returns a memberwise copy with frame, parent and next cleared, so the copy
 * can be linked in elsewhere.
 */
using ZenbeMex.XAttr;

internal abstract class LayoutNode9
{
    /// <summary>
    /// Frame and parent carry SkipMember, but next does not.
    /// </summary>
    [SkipMember]
    private ElementBase4 frame;

    [SkipMember]
    private LayoutNode9 parent;

    private LayoutNode9 next;
    internal abstract void Apply(IMarkupVisitor param1);

    protected LayoutNode9()
    {
    }

    internal ElementBase4 Frame()
    {
        return frame;
    }

    internal void Frame(ElementBase4 value)
    {
        frame = value;
    }


    internal LayoutNode9 NextNode()
    {
        return next;
    }

    internal void NextNode(LayoutNode9 next)
    {
        this.next = next;
    }

    /// <summary>
    /// A root returns 0 and its direct child returns 1; the walk takes one step per ancestor.
    /// </summary>
    internal int Depth()
    {
        int num = 0;
        for (LayoutNode9 node = ParentNode(); node != null; node = node.ParentNode())
        {
            num++;
        }
        return num;
    }

    internal LayoutNode9 ParentNode()
    {
        return parent;
    }

    internal void ParentNode(LayoutNode9 parent)
    {
        this.parent = parent;
    }

    internal virtual LayoutNode9 CloneNode()
    {
        return ShallowCopy();
    }

    /// <summary>
    /// MemberwiseClone copies every other field, including those of subclasses, by reference; only
    /// the three links are cleared.
    /// </summary>
    internal virtual LayoutNode9 ShallowCopy()
    {
        LayoutNode9 obj = (LayoutNode9)MemberwiseClone();
        obj.frame = null;
        obj.parent = null;
        obj.next = null;
        return obj;
    }
}
