/// <summary>
/// Contract that updates one grid position, given as row and column ints, with a CellPainter.
/// </summary>
internal interface IGridUpdater
{
    void Update(int row, int col, CellPainter sq);
}
