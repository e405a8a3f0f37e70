/*
 * Holds five values given to the constructor and returns each through its own getter; none can
 * change afterward. The constructor stores the values as given, without checking ranges or that
 * externSheet is non-null.
 */
#nullable disable

internal sealed class ExternSheetRange
{
  private readonly int locationInWorkbook;
  private readonly int startRow;
  private readonly int endRow;
  private readonly RandomSource3 externSheet;
  private readonly int indexToSheet;

  public ExternSheetRange(int locationInWorkbook, int startRow, int endRow, RandomSource3 externSheet, int indexToSheet)
  {
    this.locationInWorkbook = locationInWorkbook;
    this.startRow = startRow;
    this.endRow = endRow;
    this.externSheet = externSheet;
    this.indexToSheet = indexToSheet;
  }

  public int GetLocationInWorkbook() => this.locationInWorkbook;

  public int GetStartRow() => this.startRow;

  public int GetIndexToSheet() => this.indexToSheet;

  public int GetEndRow() => this.endRow;

  public RandomSource3 GetExternSheet() => this.externSheet;
}
