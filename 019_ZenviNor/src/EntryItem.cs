/// <summary>
/// Keyed node holding a value that reports enablement and accepts an IVisitable.
/// </summary>
internal interface EntryItem : IKeyedNode, IValueHolder2
{
    bool IsEnabled();
    void Accept(IVisitable visitable);
}
