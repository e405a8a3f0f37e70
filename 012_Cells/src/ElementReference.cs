/// <summary>
/// Holds three settable values for an expression node: a shape format, a link target, and an index
/// that is -1 until SetIndex is called. The accessors do no validation.
/// </summary>
internal sealed class ElementReference : Expression
{
    protected IPoint shapeFormat;
    protected Buffers linkTarget;
    protected int index = -1;

    public ElementReference()
    {
    }

    public Buffers GetLinkTarget()
    {
        return linkTarget;
    }

    public void SetLinkTarget(Buffers value)
    {
        linkTarget = value;
    }

    public IPoint GetShapeFormat()
    {
        return shapeFormat;
    }

    public void SetShapeFormat(IPoint value)
    {
        shapeFormat = value;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }
}
