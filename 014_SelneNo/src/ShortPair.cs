/// <summary>
/// Holds two mutable unsigned 16-bit values, which ToString describes through ObjectDescriber.
/// </summary>
internal sealed class ShortPair
{
	private ushort first;

	private ushort second;

	public ushort GetFirst()
	{
		return first;
	}

	public void SetFirst(ushort value)
	{
		first = value;
	}

	public ushort GetSecond()
	{
		return second;
	}

	public void SetSecond(ushort value)
	{
		second = value;
	}

	public override string ToString()
	{
		return ObjectDescriber.DescribeProperties(this);
	}
}
