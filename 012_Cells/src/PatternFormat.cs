using System.Text;

/// <summary>
/// Number formatter built from a pattern string. The pattern is optionally expanded, then tokenized
/// by the base ParseToken into a LineBuilder, and the committed result is passed to Configure.
/// </summary>
internal sealed class PatternFormat : NumberPatternFormatter
{
	internal PatternFormat(FormatContext exFormat, string stringFormat) : base(exFormat)
	{
		if (stringFormat == null)
		{
			// A null pattern falls back to the pattern held by the format context.
			stringFormat = exFormat.GetPattern();
		}
		base.LoadSymbols(LocaleProvider.GetSymbols());
		string text = stringFormat;
		char[] array = text.ToCharArray();
		StringBuilder stringBuilder = new StringBuilder(array.Length);
		if (this.TryExpandPattern(array, 0, array.Length, stringBuilder))
		{
			if (stringBuilder.Length > 0)
			{
				// The expanded form replaces the original characters only when expansion produced
				// output. The builder is then cleared for reuse as literal text.
				array = StringHelpers.ToCharArray(stringBuilder);
				stringBuilder.Length = 0;
			}
		}
		int num = 0;
		int num2 = array.Length;
		int i = 0;
		StringBuilder stringBuilder2 = new StringBuilder(array.Length);
		LineBuilder lineBuilder = new LineBuilder(LocaleProvider, stringBuilder, stringBuilder2);
		// The marker is reset before parsing, so a value left over from an earlier format cannot
		// affect the commit below.
		FormatSwitches.SetMarkerIndex(-1);
		while (num < num2)
		{
			num = base.ParseToken(array, num, num2, i, lineBuilder);
			if (num < 0)
			{
				// A negative return encodes a restart position as -(index + 1), which also becomes
				// the start of pending literal text. Example: -6 resumes at 5.
				num = -num - 1;
				i = num;
			}
		}
		if (i < num2)
		{
			stringBuilder.Append(array, i, num2 - i);
		}
		// With no marker, the whole output is committed. Otherwise the commit covers output up to
		// and including the marker position.
		if (FormatSwitches.GetMarkerIndex() < 0)
		{
			lineBuilder.CommitLine(true, lineBuilder.GetOutputBuilder().Length);
		}
		else
		{
			lineBuilder.CommitLine(false, FormatSwitches.GetMarkerIndex() + 1);
		}
		base.Configure(lineBuilder, stringBuilder2.ToString());
	}

	protected override double ScaleValue(double value)
	{
		// Values passing the IsNormalDouble check map to 0.0. The rest are rounded to the
		// precision held in FormatSwitches.
		if (NumericText.IsNormalDouble(value))
		{
			return 0.0;
		}
		return MathUtil.RoundToPlaces(value, FormatSwitches.GetPrecision());
	}

	protected override char[] ApplySegments(char[] src, int[] cutLocate, int[] cutLength)
	{
		// Only the first section separator is recorded, in slot 1 with length 1. The characters
		// themselves are returned unchanged.
		for (int i = 0; i < src.Length; i++)
		{
			if (src[i] == SectionSeparator)
			{
				cutLocate[1] = i;
				cutLength[1] = 1;
				break;
			}
		}
		return src;
	}
}
