/// <summary>
/// Mutable holder of a ratio, an angle, a frame point, a palette corner and a level, each with a
/// plain getter and setter without checks; every field starts at its type's default.
/// </summary>
internal sealed class RenderState12
{
	private double ratio;

	private double angle;

	private RoundedPoint2D frame;

	private MeshCorner palette;

	private int level;

	internal double GetRatio()
	{
		return ratio;
	}

	internal void SetRatio(double value)
	{
		ratio = value;
	}

	internal double GetAngle()
	{
		return angle;
	}

	internal void SetAngle(double value)
	{
		angle = value;
	}

	internal RoundedPoint2D GetFrame()
	{
		return frame;
	}

	internal void SetFrame(RoundedPoint2D value)
	{
		frame = value;
	}

	internal MeshCorner GetPalette()
	{
		return palette;
	}

	internal void SetPalette(MeshCorner value)
	{
		palette = value;
	}

	internal int GetLevel()
	{
		return level;
	}

	internal void SetLevel(int value)
	{
		level = value;
	}
}
