/*
 * An abstract base that adds a stored width and height to ComparisonNode3. Sub-items, their count,
 * annotations and the style target are left for derived classes to provide.
 */
using System.Collections.Generic;

internal abstract class MeasuredElement : ComparisonNode3
{
	/// <summary>
	/// Width and height start at 0 and change only through their setters, which perform no range
	/// checks.
	/// </summary>
	private float width;

	private float height;

	internal abstract List<MeasureBase> GetSubItems();

	internal abstract int GetSubItemCount();

	internal float GetWidth()
	{
		return width;
	}

	internal void SetWidth(float value)
	{
		width = value;
	}

	internal float GetHeight()
	{
		return height;
	}

	internal void SetHeight(float value)
	{
		height = value;
	}

	internal abstract List<CachingItem> GetAnnotations();

	internal abstract void SetAnnotations(List<CachingItem> annotations);

	internal abstract override ChartTitleStyle ReadStyleTarget();

	internal abstract override void WriteStyleTarget(ChartTitleStyle style);
}
