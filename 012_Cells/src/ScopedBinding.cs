/// <summary>
/// Pairs a cell range, handed to BindingBase, with a cursor fixed at construction.
/// </summary>
internal sealed class ScopedBinding : BindingBase
{
    internal readonly ICursor Cursor;

    internal ScopedBinding(
        CellRange6 range,
        ICursor cursor
    ) : base(range)
    {
        Cursor = cursor;
    }
}
