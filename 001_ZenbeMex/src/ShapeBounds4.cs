using System.Drawing;

/// <summary>
/// Holds the bounds of a shape together with its values and a page layout context.
/// </summary>
internal sealed class ShapeBounds4 : IColorMap
{
	private readonly PageLayout2 mContext;
	private readonly float[] mValues;
	private readonly RectangleF mBounds;

	internal ShapeBounds4(RectangleF bounds, float[] values)
	{
		mValues = values;
		mBounds = bounds;
		// Each instance gets its own new layout context.
		mContext = new PageLayout2();
	}

	internal PageLayout2 GetContext()
	{
		return mContext;
	}

	internal float[] GetValues()
	{
		return mValues;
	}

	internal RectangleF GetBounds()
	{
		return mBounds;
	}
}
