/// <summary>
/// A CellPattern built from a row, a column and a kind byte, adding nothing more.
/// </summary>
internal sealed class CompactRecord : CellPattern
{
  public CompactRecord(int row, int column, byte kind)
    : base(row, column, kind)
  {
  }
}
