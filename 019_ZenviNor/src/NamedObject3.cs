/*
 * List node that also carries a key value and a name, each stored exactly as given. It takes part
 * in two visitor schemes, and in both it visits itself through its extra roles first and only then
 * defers to the base class.
 */
#pragma warning disable SA1649 // The file name does not match the type it contains

internal sealed class NamedObject3 : ItemList5, IKeyedNode, IDateNode
{
    private string keyValue;

    [System.Runtime.CompilerServices.SpecialName]
    public string GetValue35()
    {
        return keyValue;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetValue11(string value)
    {
        keyValue = value;
    }

    private string name;

    [System.Runtime.CompilerServices.SpecialName]
    public string GetName()
    {
        return name;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetName(string value)
    {
        name = value;
    }

    /// <summary>
    /// Visits as IKeyedNode before IDateNode. These calls do not change the result, which comes
    /// only from the base class.
    /// </summary>
    protected override bool IsIncluded(IVisitor2 visitor)
    {
        visitor.Visit((IKeyedNode)this);
        visitor.Visit((IDateNode)this);
        return base.IsIncluded(visitor);
    }

    /// <summary>
    /// Visit17 runs before Visit18, and both run before the base class sees the node.
    /// </summary>
    protected override void Accept(IEntityVisitor3 visitor)
    {
        visitor.Visit17(this);
        visitor.Visit18(this);
        base.Accept(visitor);
    }
}
