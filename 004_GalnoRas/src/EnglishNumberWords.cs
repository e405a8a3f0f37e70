/*
 * Supplies the English word tables and word-building hooks used by the NumberWordConverter base
 * class, which drives the conversion. Each Append override writes into the caller's shared
 * StringBuilder through the base helpers AppendWithSpace and AppendWithSeparator, and picks a
 * cardinal or ordinal form from the flag it is given. The remaining overrides return fixed English
 * words and the static tables. Most of the position and digit parameters are accepted only to
 * match the base signatures.
 */
using System.Collections.Generic;
using System.Text;

internal sealed class EnglishNumberWords : NumberWordConverter
{
	/// <summary>
	/// Nineteen entries, with "one" at index 0 and "nineteen" at index 18; zero has no entry and
	/// comes from ZeroWord instead.
	/// </summary>
	private static readonly string[] cardinalUnits = new string[]
	{
		"one", "two", "three", "four", "five", "six", "seven", "eight", "nine", "ten",
		"eleven", "twelve", "thirteen", "fourteen", "fifteen", "sixteen", "seventeen", "eighteen", "nineteen"
	};

	private static readonly string[] ordinalUnits = new string[]
	{
		"first", "second", "third", "fourth", "fifth", "sixth", "seventh", "eighth", "ninth", "tenth",
		"eleventh", "twelfth", "thirteenth", "fourteenth", "fifteenth", "sixteenth", "seventeenth", "eighteenth", "nineteenth"
	};

	/// <summary>
	/// Eight entries from "twenty" at index 0 to "ninety" at index 7; ten to nineteen live in the
	/// unit tables.
	/// </summary>
	private static readonly string[] tensWords = new string[]
	{
		"twenty", "thirty", "forty", "fifty", "sixty", "seventy", "eighty", "ninety"
	};

	private static readonly string[] ordinalTens = new string[]
	{
		"twentieth", "thirtieth", "fortieth", "fiftieth", "sixtieth", "seventieth", "eightieth", "ninetieth"
	};

	private static readonly string[] scaleWords = new string[]
	{
		"thousand", "million", "billion"
	};

	protected override void AppendTensWords(StringBuilder builder, int value, int groupIndex, bool cardinal, bool isLastGroup, bool isLastDigit, bool hasHundreds, List<int> digits, int digitIndex)
	{
		// Appends the word returned by GetUnitWord, in cardinal or ordinal form according to the
		// flag, preceded by a space where needed.
		AppendWithSpace(builder, this.GetUnitWord(value, cardinal), spacingNeeded: true);
	}

	protected override void AppendUnitWords(StringBuilder builder, int value, int groupIndex, bool cardinal, bool isLastGroup, bool isLastDigit, bool hasHundreds, List<int> digits, int digitIndex)
	{
		// Appends the word returned by GetTensWord rather than a unit word; the cardinal flag is
		// passed through.
		AppendWithSpace(builder, GetTensWord(value, cardinal), spacingNeeded: true);
	}

	protected override void AppendCompoundGroup(StringBuilder builder, int tens, int units, int groupIndex, bool cardinal, bool isLastGroup, bool isLastDigit, bool hasHundreds, List<int> digits, int digitIndex)
	{
		// A cardinal call for the last group ends with GetTrailingSpace as the separator; every
		// other call uses GetSpace.
		bool flag = isLastGroup && cardinal;
		// The tens word always gets true as its second argument, while the unit word gets the
		// cardinal flag, so only the part after the hyphen can change form.
		NumberWordConverter.AppendWithSeparator(builder, GetTensWord(tens, firstInGroup: true) + GetHyphen() + this.GetUnitWord(units, cardinal), spacingNeeded: true, flag ? GetTrailingSpace() : GetSpace());
	}

	internal override void AppendWords(StringBuilder builder, int value, bool cardinal, bool hasRemainder, bool isLastGroup, bool isFirstGroup, bool hasTrailing, List<int> digits, int digitIndex)
	{
		// The hundred word stays "hundred" for any cardinal call, and for an ordinal call when
		// hasRemainder is true; only an ordinal with hasRemainder false gets "hundredth".
		bool lastInGroup = cardinal || hasRemainder;
		AppendWithSpace(builder, this.GetUnitWord(value, firstInGroup: true), spacingNeeded: true);
		AppendWithSpace(builder, GetHundredWord(lastInGroup), spacingNeeded: true);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string ConjunctionWord()
	{
		return "and";
	}

	internal override string ZeroWord(bool cardinal)
	{
		return "zero";
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override string OrdinalSuffix()
	{
		return "th";
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override string[] GetCardinalUnits()
	{
		return cardinalUnits;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool IsFeminine()
	{
		return true;
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override string[] GetTensWords()
	{
		return tensWords;
	}

	internal override string GetScaleWord(int scaleIndex, bool cardinal, int groupIndex, List<int> digits)
	{
		// Scale indices are one-based: 1 gives "thousand" and 3 gives "billion"; 0 or anything
		// above 3 throws IndexOutOfRangeException.
		return scaleWords[scaleIndex - 1];
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override string[] GetOrdinalUnits()
	{
		return ordinalUnits;
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override string[] GetOrdinalTens()
	{
		return ordinalTens;
	}

	private static string GetHundredWord(bool cardinal)
	{
		if (cardinal)
		{
			return "hundred";
		}
		return "hundredth";
	}
}
