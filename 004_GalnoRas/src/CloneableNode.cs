/// <summary>
/// Drawing node that holds visibility and lock flags, a transform matrix, a path target and a
/// bounded style, each behind overloaded getter and setter methods. Accept wraps the base traversal
/// between the visitor's Visit and Leave calls, so the visitor sees this node before and after its
/// children. Duplicate returns a shallow copy that shares every referenced object. DeepClone starts
/// from the base deep clone, then gives the copy its own clones of format and target when they are
/// set; style is not re-cloned here.
/// </summary>
internal sealed class CloneableNode : ElementBase, IAxcProvider, IFormatHolder, IAxcHolder
{
    private bool visible;
    private TransformMatrix format;
    private PathBuilder target;
    private BoundedElement style;
    private bool locked;

    public override void Accept(NodeVisitor visitor)
    {
        visitor.Visit(this);
        base.Accept(visitor);
        visitor.Leave(this);
    }

    public TransformMatrix Format()
    {
        return format;
    }

    public void SetFormat(TransformMatrix value)
    {
        format = value;
    }

    public PathBuilder Target()
    {
        return target;
    }

    public void SetTarget(PathBuilder value)
    {
        target = value;
    }

    public BoundedElement Style()
    {
        return style;
    }

    public void Style(BoundedElement value)
    {
        style = value;
    }

    public bool IsLocked()
    {
        return locked;
    }

    public void IsLocked(bool value)
    {
        locked = value;
    }

    public bool IsVisible()
    {
        return visible;
    }

    public void IsVisible(bool value)
    {
        visible = value;
    }

    public CloneableNode Duplicate()
    {
        return (CloneableNode)MemberwiseClone();
    }

    public override DrawingElement2 DeepClone()
    {
        CloneableNode clone = (CloneableNode)base.DeepClone();
        return CopyState(clone);
    }

    private CloneableNode CopyState(CloneableNode clone)
    {
        if (Format() != null)
        {
            clone.SetFormat(Format().Clone());
        }
        if (Target() != null)
        {
            clone.SetTarget(Target().Clone());
        }
        return clone;
    }
}
