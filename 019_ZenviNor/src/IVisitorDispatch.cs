/// <summary>
/// Visitor with a Dispatch overload for each item interface, each overload returning a bool.
/// </summary>
internal interface IVisitorDispatch : IVisitor2
{
    bool Dispatch(IContentHandler item);
    bool Dispatch(IRecordList item);
    bool Dispatch(IItemList4 item);
    bool Dispatch(ITextValue item);
    bool Dispatch(IKeyHolder item);
    bool Dispatch(ITextHolder item);
}
