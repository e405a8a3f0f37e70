/// <summary>
/// Abstract base that implements ILayoutMetrics by declaring every member abstract, so each
/// subclass must supply all eleven integer and boolean queries, both drawing methods and
/// ComputeOffset. DrawCell and DrawBorder each take three object, start and length groups, and the
/// first two groups also carry a flags value.
/// </summary>
internal abstract class LayoutMetricsProvider : ILayoutMetrics
{
	public abstract int GetRowCount();

	public abstract int GetColumnCount();

	public abstract int GetCellCount();

	public abstract bool IsMerged();

	public abstract int GetDepth();

	public abstract int GetIndent();

	public abstract int GetSpacing();

	public abstract int GetPadding();

	public abstract int GetBorderWidth();

	public abstract int GetMargin();

	public abstract int GetOffset();

	public abstract void DrawCell(object first, int firstStart, int firstLength, int firstFlags, object second, int secondStart, int secondLength, int secondFlags, object third, int thirdStart, int thirdLength);

	public abstract void DrawBorder(object first, int firstStart, int firstLength, int firstFlags, object second, int secondStart, int secondLength, int secondFlags, object third, int thirdStart, int thirdLength);

	public abstract bool ComputeOffset(int row, int column, int span);
}
