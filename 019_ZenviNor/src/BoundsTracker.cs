/// <summary>
/// Tracks a bounding range over ColorModel2 points, using GetPaletteCost as X, GetRedCost as Y and
/// GetGreenCost as Z. Include widens each minimum and maximum on its own, and because the setters
/// are private, Include is the only way to change them. Maxima start at 0.0 and minima at
/// double.MaxValue. Before any Include, every minimum is therefore larger than its maximum, and a
/// maximum never drops below 0: including X values -3 and then -1 gives minX -3 and maxX 0.
/// </summary>
internal sealed class BoundsTracker
{
	private double maxX;

	private double minX;

	private double maxY;

	private double minY;

	private double maxZ;

	private double minZ;

	public BoundsTracker()
	{
		SetMaxX(0.0);
		SetMinX(double.MaxValue);
		SetMaxY(0.0);
		SetMinY(double.MaxValue);
		SetMaxZ(0.0);
		SetMinZ(double.MaxValue);
	}

	public double GetMaxX()
	{
		return maxX;
	}

	private void SetMaxX(double value)
	{
		maxX = value;
	}

	public double GetMinX()
	{
		return minX;
	}

	private void SetMinX(double value)
	{
		minX = value;
	}

	public double GetMaxY()
	{
		return maxY;
	}

	private void SetMaxY(double value)
	{
		maxY = value;
	}

	public double GetMinY()
	{
		return minY;
	}

	private void SetMinY(double value)
	{
		minY = value;
	}

	public double GetMaxZ()
	{
		return maxZ;
	}

	private void SetMaxZ(double value)
	{
		maxZ = value;
	}

	public double GetMinZ()
	{
		return minZ;
	}

	private void SetMinZ(double value)
	{
		minZ = value;
	}

	public void Include(ColorModel2 point)
	{
		if (GetMaxX() < point.GetPaletteCost())
		{
			SetMaxX(point.GetPaletteCost());
		}
		if (GetMinX() > point.GetPaletteCost())
		{
			SetMinX(point.GetPaletteCost());
		}
		if (GetMaxY() < point.GetRedCost())
		{
			SetMaxY(point.GetRedCost());
		}
		if (GetMinY() > point.GetRedCost())
		{
			SetMinY(point.GetRedCost());
		}
		if (GetMaxZ() < point.GetGreenCost())
		{
			SetMaxZ(point.GetGreenCost());
		}
		if (GetMinZ() > point.GetGreenCost())
		{
			SetMinZ(point.GetGreenCost());
		}
	}
}
