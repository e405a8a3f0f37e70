/*
 * Abstract base that stores an integer level and a RectangleF bounds behind plain getter and
 * setter pairs, leaving copying and layout creation to subclasses.
 */
using System.Drawing;

internal abstract class DisplayInfo
{
	private int level;

	public int GetLevel()
	{
		return level;
	}

	public void SetLevel(int value)
	{
		level = value;
	}

	public abstract DisplayInfo Duplicate();

	public abstract ObjectKind CreateLayout();

	private RectangleF bounds = RectangleF.Empty;

	protected DisplayInfo(RectangleF value)
	{
		bounds = value;
	}

	public RectangleF GetBounds()
	{
		return bounds;
	}

	public void SetBounds(RectangleF value)
	{
		bounds = value;
	}
}
