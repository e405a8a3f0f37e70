/// <summary>
/// Passes a handle source straight to the BaseLayer constructor.
/// </summary>
internal sealed class TableWrapper : BaseLayer
{
    public TableWrapper(HandleSource source)
        : base(source) { }
}
