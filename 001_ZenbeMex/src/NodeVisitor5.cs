/*
 * Visitor base whose methods all do nothing, so subclasses override only the node types they
 * handle. IWriteItem, ItemView, vot and vtz also get paired Leave methods.
 */
using ZenbeMex;
using ZenbeMex.Math;
using ZenbeMex.Tables;
using ZenbeMex.Shaping;

internal abstract class NodeVisitor5
{
    protected NodeVisitor5()
    {
    }

    public virtual void Visit(ConvertResult d)
    {
    }

    public virtual void Visit(Item2 d)
    {
    }

    public virtual void Visit(RegionShape d)
    {
    }

    public virtual void Visit(IWriteItem d)
    {
    }

    public virtual void Leave(IWriteItem d)
    {
    }

    public virtual void Visit(ItemView d)
    {
    }

    public virtual void Leave(ItemView d)
    {
    }

    public virtual void Visit(vot d)
    {
    }

    public virtual void Leave(vot d)
    {
    }

    public virtual void Visit(iue d)
    {
    }

    public virtual void Visit(PendingNode d)
    {
    }

    public virtual void Visit(vtz d)
    {
    }

    public virtual void Leave(vtz d)
    {
    }
}
