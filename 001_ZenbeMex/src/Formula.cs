/*
 * Holds formula text and evaluates it on demand. Numbers are formatted to text when constructed,
 * invalid strings are replaced by a table default, and evaluation parses the text with a measurer,
 * optionally passing the result through a unit rounding step.
 */
using ZenbeMex;

internal sealed class Formula
{
	private readonly string text;

	internal Formula(double value)
	{
		this.text = NumberFormatter3.dxgs(value);
	}

	internal Formula(string value)
	{
		// If the string fails the validity check, the table default is stored so that text is
		// never left unset.
		if (!StringHelper.IsValid(value))
		{
			this.text = StringTable2.Lookup(-2076847721);
			return;
		}
		this.text = value;
	}

	internal double Evaluate(ITextMeasurer2 measurer)
	{
		return NumberParser.ParseOrEvaluate(this.text, measurer);
	}

	internal double EvaluateRounded(ITextMeasurer2 measurer)
	{
		return UnitConverter.dprv(this.Evaluate(measurer));
	}

	internal string GetText()
	{
		return this.text;
	}
}
