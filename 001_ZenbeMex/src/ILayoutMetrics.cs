/// <summary>
/// Contract with ten int metric getters and a merged flag; ComputeOffset takes a row, a column and
/// an offset and returns a bool.
/// </summary>
internal interface ILayoutMetrics
{
  int GetColumnCount();

  int GetCellCount();

  int GetPadding();

  int GetRowCount();

  int GetMargin();

  int GetOffset();

  int GetIndent();

  int GetSpacing();

  int GetDepth();

  int GetBorderWidth();

  bool IsMerged();

  bool ComputeOffset(int row, int column, int offset);
}
