/// <summary>
/// Supplies empty virtual Enter and Leave hooks for CategorizedNodeList, Glyph2 and Contour, and
/// Enter only for ChangeSet, so subclasses override only what they need.
/// </summary>
internal class NodeVisitor4
{
    public NodeVisitor4()
    {
    }

    public virtual void Enter(CategorizedNodeList box)
    {
    }

    public virtual void Leave(CategorizedNodeList box)
    {
    }

    public virtual void Enter(Glyph2 box)
    {
    }

    public virtual void Leave(Glyph2 box)
    {
    }

    public virtual void Enter(Contour box)
    {
    }

    public virtual void Leave(Contour box)
    {
    }

    public virtual void Enter(ChangeSet box)
    {
    }
}
