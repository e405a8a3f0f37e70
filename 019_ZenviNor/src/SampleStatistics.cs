/// <summary>
/// Plain holder for a minimum, maximum and deviation stored as unsigned integers and a mean stored
/// as a double; nothing here computes them or checks that the minimum stays at or below the
/// maximum.
/// </summary>
internal sealed class SampleStatistics
{
	private uint minimum;
	private double mean;
	private uint maximum;
	private uint deviation;

	public uint GetMinimum()
	{
		return minimum;
	}

	public void SetMinimum(uint value)
	{
		minimum = value;
	}

	public double GetMean()
	{
		return mean;
	}

	public void SetMean(double value)
	{
		mean = value;
	}

	public uint GetMaximum()
	{
		return maximum;
	}

	public void SetMaximum(uint value)
	{
		maximum = value;
	}

	public uint GetDeviation()
	{
		return deviation;
	}

	public void SetDeviation(uint value)
	{
		deviation = value;
	}
}
