/// <summary>
/// Holds two doubles set at construction and returns them through getters; nothing in this class
/// changes them.
/// </summary>
internal sealed class DoublePair : BoundsBase
{
	private double first;

	private double second;

	public DoublePair(double first, double second)
	{
		this.first = first;
		this.second = second;
	}

	public double GetFirst()
	{
		return this.first;
	}

	public double GetSecond()
	{
		return this.second;
	}
}
