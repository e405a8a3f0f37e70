/// <summary>
/// Keeps a process-wide allocation cap and allocates pixel grids under it, shrinking the grid until
/// an array can be created.
/// </summary>
internal static class BuildFlags
{
	public const string ClassGuid = "0e8177d3-a541-4151-bf7e-568473b1cc76";

	private static int maxAllocation;

	public static int GetMaxAllocation()
	{
		return maxAllocation;
	}

	public static void SetMaxAllocation(int value)
	{
		maxAllocation = value;
	}

	/// <summary>
	/// Width shrinks first, and the divisor doubles after each failure: a width of 1000 tries 500,
	/// then 125, then 15, then is clamped to 1. Only then does height shrink, and a failure at
	/// height 1 rethrows. The result keeps the original location but has the reduced size.
	/// </summary>
	public static ProcessedTile AllocateGrid(BlockRegion sizeRectangle)
	{
		int divisor = 2;
		int height = sizeRectangle.c();
		int width = sizeRectangle.t();
		int[] array = null;
		while (array == null)
		{
			try
			{
				long size = (long)height * width;
				// A cap of zero or less means no cap.
				if (size > int.MaxValue
					|| (BuildFlags.GetMaxAllocation() > 0 && size > BuildFlags.GetMaxAllocation()))
				{
					throw new System.OutOfMemoryException();
				}
				array = new int[size];
			}
			catch (System.OutOfMemoryException)
			{
				if (width > 1)
				{
					width /= divisor;
					if (width <= 1)
					{
						width = 1;
						divisor = 1;
					}
				}
				else
				{
					if (height <= 1)
					{
						throw;
					}
					height /= divisor;
					if (height < 1)
					{
						height = 1;
					}
				}
				divisor <<= 1;
			}
		}
		return new ProcessedTile(new BlockRegion(sizeRectangle.GetLocation(), new Bitmap3(height, width)), array);
	}
}
