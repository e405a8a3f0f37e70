/// <summary>
/// Keyed, titled node that holds values and strings, reports enablement and accepts an IVisitable.
/// </summary>
internal interface IAcceptingNode : IKeyedNode, IValueHolder2, ITitled5, IStringHolder
{
    bool IsEnabled();
    void Accept(IVisitable visitable);
}
