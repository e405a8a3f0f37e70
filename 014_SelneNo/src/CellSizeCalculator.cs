/*
 * Computes a cell size from a width table that holds interleaved pairs for the current index:
 * entry 2n is the width and entry 2n+1 the height, each divided by the transform's scale on its
 * axis.
 */
using SelneNo;

internal sealed class CellSizeCalculator : SizeCalculatorBase
{
	protected override SizeF ComputeCellSize(int index, TextOptions options)
	{
		SizeF result = default(SizeF);
		ScaleTransform transform = Transform;
		float inverseScaleX = 1f / TransformHelper.GetScaleX(transform);
		float inverseScaleY = 1f / TransformHelper.GetScaleY(transform);
		WidthTable widths = GetWidthTable();
		result.Width = widths.GetWidth(GetCurrentIndex() * 2) * inverseScaleX;
		result.Height = widths.GetWidth(GetCurrentIndex() * 2 + 1) * inverseScaleY;
		return result;
	}
}
