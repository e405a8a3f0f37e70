/// <summary>
/// Visitable state holder that can clone itself or copy another holder's state.
/// </summary>
internal interface IStateHolder
{
    void Accept(ElementVisitor2 p0);

    IStateHolder Clone();

    void CopyFrom(IStateHolder p0);
}
