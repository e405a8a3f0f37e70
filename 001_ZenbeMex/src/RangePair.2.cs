internal sealed partial class RangePair : NodeBase2
{
	private readonly HeaderBlock first;

	private readonly HeaderBlock second;

	/// <summary>
	/// Stays null when the object is built with an optional value of zero; GetOptional then returns
	/// null and BuildSequence leaves it out.
	/// </summary>
	private readonly HeaderBlock optional;

	public RangePair(BigNumber firstValue, BigNumber secondValue, int optionalValue)
	{
		first = new HeaderBlock(firstValue);
		second = new HeaderBlock(secondValue);
		if (optionalValue != 0)
		{
			optional = new HeaderBlock(optionalValue);
		}
	}

	/// <summary>
	/// A null value gives null and an existing instance is returned unchanged; anything else goes
	/// through ArgumentList.GetInstance into another constructor.
	/// </summary>
	public static RangePair FromObject(object value)
	{
		if (value == null)
		{
			return null;
		}
		if (value is RangePair result)
		{
			return result;
		}
		return new RangePair(ArgumentList.GetInstance(value));
	}

	public static RangePair FromSource(SourceStream source, bool isExplicit)
	{
		return new RangePair(ArgumentList.GetInstance(source, isExplicit));
	}

	public static RangePair FromSourceAlt(SourceStream source, bool isExplicit)
	{
		return new RangePair(ArgumentList.GetTaggedInstance(source, isExplicit));
	}

	public BigNumber GetFirst()
	{
		return first.GetValue();
	}

	public BigNumber GetSecond()
	{
		return second.GetValue();
	}

	public BigNumber GetOptional()
	{
		return optional?.GetValue();
	}

	/// <summary>
	/// Emits two or three elements in a fixed order: first, second, then optional only when it is
	/// present.
	/// </summary>
	public override AsnObject BuildSequence()
	{
		if (optional != null)
		{
			NodeBase2[] array = new NodeBase2[3] { first, second, optional };
			return new ValueCollection2(array);
		}
		return new ValueCollection2(first, second);
	}
}
