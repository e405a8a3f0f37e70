/// <summary>
/// Sealed class holding three private integers for row count, row offset and column offset; no
/// methods.
/// </summary>
internal sealed class PixelOffset
{
	private int _rowsNumber;

	private int _rowOffset;

	private int _columnOffset;
}
