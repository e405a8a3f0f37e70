/// <summary>
/// Builds two SizedStyleKey values from a style value using CssLength.FromCssValue. A list value
/// gives its first two items, or its only item twice. Any other value is converted once and the
/// result is shared by both channels.
/// </summary>
internal sealed class ChannelPair : ValueNodeBase
{
	private readonly SizedStyleKey first;
	private readonly SizedStyleKey second;

	private ChannelPair(ValueBase value)
		: base(value)
	{
		// A code of 2 selects the list path. Items beyond the second are ignored.
		if (value.GetCode() == 2)
		{
			OptionList list = (OptionList)value;
			if (list.Count() == 1)
			{
				first = CssLength.FromCssValue((UnsupportedDataReader)list[0]);
				second = first;

				return;
			}

			first = CssLength.FromCssValue((UnsupportedDataReader)list[0]);
			second = CssLength.FromCssValue((UnsupportedDataReader)list[1]);
			return;
		}

		SizedStyleKey both = CssLength.FromCssValue((UnsupportedDataReader)value);
		second = both;
		first = both;
	}

	internal static ChannelPair Create(ValueBase value)
	{
		ChannelPair result = new ChannelPair(value);
		return result;
	}

	public SizedStyleKey FirstChannel()
	{
		return first;
	}

	public SizedStyleKey SecondChannel()
	{
		return second;
	}
}
