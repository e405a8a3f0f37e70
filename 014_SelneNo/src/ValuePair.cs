/// <summary>
/// Reads a style value as a first and second length: a list (code 2) with one item, or a value that
/// is not a list, sets both to the same length, and otherwise the list's first two items give them
/// in order.
/// </summary>
internal sealed class ValuePair : ValueNodeBase
{
	private SizedStyleKey first;
	private SizedStyleKey second;

	private ValuePair(ValueBase cqData) : base(cqData)
	{
		if (cqData.GetCode() == 2 && ((OptionList)cqData).Count == 1)
		{
			first = second = CssLength.FromCssValue((UnsupportedDataReader)((OptionList)cqData)[0]);
			return;
		}

		if (cqData.GetCode() == 2)
		{
			var rangeData = (OptionList)cqData;
			// Items past the second are not read.
			first = CssLength.FromCssValue((UnsupportedDataReader)rangeData[0]);
			second = CssLength.FromCssValue((UnsupportedDataReader)rangeData[1]);
			return;
		}

		first = second = CssLength.FromCssValue((UnsupportedDataReader)(object)cqData);
	}

	internal static ValuePair Create(ValueBase cqData)
	{
		return new ValuePair(cqData);
	}

	public SizedStyleKey GetFirst()
	{
		return first;
	}

	public SizedStyleKey GetSecond()
	{
		return second;
	}
}
