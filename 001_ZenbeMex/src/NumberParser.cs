/// <summary>
/// Parses text as a number and, when parsing yields NaN, returns measurer.cbuq of the same text.
/// </summary>
internal sealed class NumberParser
{
	public static double ParseOrEvaluate(string text, ITextMeasurer2 measurer)
	{
		double value = NumberFormatter3.ParseDouble(text);
		if (!double.IsNaN(value))
		{
			return value;
		}
		return measurer.cbuq(text);
	}
}
