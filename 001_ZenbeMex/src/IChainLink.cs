/// <summary>
/// Node in a parent-linked chain that accepts an element visitor.
/// </summary>
internal interface IChainLink
{
    void Accept(ElementVisitor visitor);

    IChainLink Parent();

    void SetParent(IChainLink parent);
}
