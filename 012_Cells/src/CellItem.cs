/// <summary>
/// Abstract cursor over rows: it exposes a matrix, a row collection and a buffer, and moves by
/// Reset, MoveNext, MoveTo and Skip.
/// </summary>
internal abstract class CellItem : StepBase
{
    protected CellItem()
    {
    }

    public abstract IMatrixSource Matrix();
    public abstract RowCollection2 Rows();
    public abstract int Count();
    public abstract Row CurrentRow();
    public abstract ValueBuffer Buffer();
    public abstract void Reset();
    public abstract bool MoveNext();
    public abstract void MoveTo(int row, int column);
    public abstract void Skip(int count);
}
