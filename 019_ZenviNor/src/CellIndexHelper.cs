/// <summary>
/// Maps a slot in 4-wide blocks to grid points and row-major indices, e.g. x=1, y=2, index=5 gives
/// (5, 9).
/// </summary>
internal static class CellIndexHelper
{
  public static IntPoint CreateCellPoint(int x, int y, int index) => new IntPoint(x * 4 + index % 4, y * 4 + index / 4);

  public static int ToLinearIndex(IntPoint point, int width) => point.GetY() * width + point.GetX();

  public static int CountBlocks(int index) => (index - 1) / 4 + 1;
}
