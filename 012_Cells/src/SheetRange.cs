/// <summary>
/// Plain holder for a sheet range: sheet and workbook names, start and end cells, flags, and three
/// indexes that start at -1.
/// </summary>
internal sealed class SheetRange
{
	internal string sheetName;

	internal string workbookName;

	internal int startRow;

	internal int startColumn;

	internal int endRow;

	internal int endColumn;

	internal int flags;

	internal int sheetIndex = -1;

	internal int externSheetIndex = -1;

	internal int nameIndex = -1;
}
