/// <summary>
/// Holds four KeyedPropertyBase references, set once by the private constructor and returned
/// unchanged by one getter each. Instances come only from the static Create factory, which forwards
/// its arguments in the same order. No argument is checked, so nulls are kept as given.
/// </summary>
internal sealed class ChannelBundle
{
	private KeyedPropertyBase first;

	private KeyedPropertyBase second;

	private KeyedPropertyBase third;

	private KeyedPropertyBase fourth;

	private ChannelBundle(KeyedPropertyBase first, KeyedPropertyBase second, KeyedPropertyBase third, KeyedPropertyBase fourth)
	{
		this.first = first;
		this.second = second;
		this.third = third;
		this.fourth = fourth;
	}

	internal static ChannelBundle Create(KeyedPropertyBase first, KeyedPropertyBase second, KeyedPropertyBase third, KeyedPropertyBase fourth)
	{
		return new ChannelBundle(first, second, third, fourth);
	}

	public KeyedPropertyBase GetFirst()
	{
		return first;
	}

	public KeyedPropertyBase GetSecond()
	{
		return second;
	}

	public KeyedPropertyBase GetThird()
	{
		return third;
	}

	public KeyedPropertyBase GetFourth()
	{
		return fourth;
	}
}
