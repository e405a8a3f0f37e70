/// <summary>
/// Holds a lower and an upper bound for each of three channel values, starting at zero and
/// double.MaxValue. Expand feeds in one histogram's high, mid and low costs. Each lower bound rises
/// to the largest cost seen so far, and each upper bound falls to the smallest. The bounds are read
/// through the getters after a series of Expand calls.
/// </summary>
internal sealed class ChannelBounds
{
	#region Fields
	private double minFirst;
	private double maxFirst;
	private double minSecond;
	private double maxSecond;
	private double minThird;
	private double maxThird;
	#endregion

	#region Constructors
	#region Public

	public ChannelBounds()
	{
		SetMinFirst(0);
		SetMaxFirst(double.MaxValue);
		SetMinSecond(0);
		SetMaxSecond(double.MaxValue);
		SetMinThird(0);
		SetMaxThird(double.MaxValue);
	}

	#endregion
	#endregion

	#region Properties

	public double GetMinFirst()
	{
		return this.minFirst;
	}
	private void SetMinFirst(double value)
	{
		this.minFirst = value;
	}

	public double GetMaxFirst()
	{
		return this.maxFirst;
	}
	private void SetMaxFirst(double value)
	{
		this.maxFirst = value;
	}

	public double GetMinSecond()
	{
		return this.minSecond;
	}
	private void SetMinSecond(double value)
	{
		this.minSecond = value;
	}

	public double GetMaxSecond()
	{
		return this.maxSecond;
	}
	private void SetMaxSecond(double value)
	{
		this.maxSecond = value;
	}

	public double GetMinThird()
	{
		return this.minThird;
	}
	private void SetMinThird(double value)
	{
		this.minThird = value;
	}

	public double GetMaxThird()
	{
		return this.maxThird;
	}
	private void SetMaxThird(double value)
	{
		this.maxThird = value;
	}
	#endregion

	#region Methods
	#region Public

	/// <summary>
	/// Example for the first channel: costs 5 then 3 give min 5 and max 5 after the first call,
	/// then min 5 and max 3. A negative cost leaves min at 0 and lowers max.
	/// </summary>
	public void Expand(EntropyHistogram transformation)
	{
		#region X
		if (GetMinFirst() < transformation.HighCost())
			SetMinFirst(transformation.HighCost());

		if (GetMaxFirst() > transformation.HighCost())
			SetMaxFirst(transformation.HighCost());
		#endregion

		#region Y
		if (GetMinSecond() < transformation.MidCost())
			SetMinSecond(transformation.MidCost());

		if (GetMaxSecond() > transformation.MidCost())
			SetMaxSecond(transformation.MidCost());
		#endregion

		#region W
		if (GetMinThird() < transformation.LowCost())
			SetMinThird(transformation.LowCost());

		if (GetMaxThird() > transformation.LowCost())
			SetMaxThird(transformation.LowCost());
		#endregion
	}
	#endregion
	#endregion
}
