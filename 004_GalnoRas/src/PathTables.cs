/*
 * Holds static lookup tables and two path helpers. One picks the first or last point index, and
 * the other returns the stroke width on one side of a layout state.
 */
using System.Drawing;

internal sealed class PathTables
{
	internal static readonly float[] AngleTable;

	internal static readonly float[] WidthTable;

	internal static readonly float[] HeightTable;

	internal static readonly float[] StepTable;

	internal static readonly SizeF[][] SizeTable;

	internal static readonly float[][] RatioTable;

	internal static readonly float[][] OffsetTable;

	internal static int GetLastIndex(PointPath path, bool first)
	{
		if (!first)
		{
			return path.GetPoints().bssh() - 1;
		}
		return 0;
	}

	internal static float GetMarginValue(bool left, LayoutState state)
	{
		// Returns 0 when that side's style is not a StrokeStyle.
		StrokeStyle obj = (left ? state.Left().caxj() : state.Right().caxj()) as StrokeStyle;
		if (obj != null)
		{
			return obj.GetStrokeWidth();
		}
		return 0f;
	}
}
