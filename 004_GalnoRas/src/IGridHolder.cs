/// <summary>
/// Holds a grid and its lines. It fetches lines overall, by name or by index, checks whether lines
/// are contained, and sets the grid from lines.
/// </summary>
internal interface IGridHolder
{
    ILineCollection GetLines();

    bool ContainsLines(ILineCollection lines);

    ILineCollection GetLine(string name);

    IGridCollection GetGrid();

    IGridCollection SetGrid(ILineCollection lines);

    IGridCollection GetLineAt(int index);
}
