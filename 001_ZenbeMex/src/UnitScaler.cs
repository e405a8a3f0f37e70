/*
 * Multiplies by the given scale. GetPath returns the widest rendered block width in a section
 * times scale, or 0 when there are no blocks (widths 40 and 90 with scale 0.5 give 45). Transform
 * scales the X, Y and Z of a point.
 */
using ZenbeMex.Drawing;

internal sealed class UnitScaler : IPathSource
{
	private readonly double scale;

	public UnitScaler(double scale)
	{
		this.scale = scale;
	}

	public double GetPath(ISection section)
	{
		double max = 0.0;
		foreach (IPrintable item in section.GetBlocks())
		{
			if (max < (double)item.Render().Bounds.GetWidth())
			{
				max = item.Render().Bounds.GetWidth();
			}
		}

		return max * scale;
	}

	public PathData2 Transform(PathData2 source)
	{
		MutableVector3 result = new MutableVector3();
		result.SetX(source.GetX() * scale);
		result.SetY(source.GetY() * scale);
		result.SetZ(source.GetZ() * scale);
		return result;
	}
}
