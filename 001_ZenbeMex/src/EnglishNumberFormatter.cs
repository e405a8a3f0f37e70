/*
 * Spells numbers as words drawn from StringTable2 entries. A multiple of twenty comes from a score
 * word, followed by a hyphenated unit word for the remainder, and hundreds, groups, sign and
 * negative words come from their own tables or lookups. Only the alternate unit table is supplied;
 * the plain unit, tens and alternate tens getters throw InvalidOperationException, so any caller
 * that reaches them fails. IsSupported rejects only 1000, and IsOmitted always answers true.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class EnglishNumberFormatter : NumberWordFormatter
{
	/// <summary>
	/// Nineteen entries, returned by GetAlternateUnitWords.
	/// </summary>
	private static readonly string[] unitWords = new string[]
	{
		StringTable2.Lookup(-2076918766),
		StringTable2.Lookup(-2076918776),
		StringTable2.Lookup(-2076918777),
		StringTable2.Lookup(-2076918724),
		StringTable2.Lookup(-2076918742),
		StringTable2.Lookup(-2076918745),
		StringTable2.Lookup(-2076918691),
		StringTable2.Lookup(-2076918711),
		StringTable2.Lookup(-2076918716),
		StringTable2.Lookup(-2076918668),
		StringTable2.Lookup(-2076918688),
		StringTable2.Lookup(-2076918638),
		StringTable2.Lookup(-2076918643),
		StringTable2.Lookup(-2076918593),
		StringTable2.Lookup(-2076918615),
		StringTable2.Lookup(-2076918566),
		StringTable2.Lookup(-2076918572),
		StringTable2.Lookup(-2076918588),
		StringTable2.Lookup(-2076918549)
	};

	/// <summary>
	/// Indexed by the number of whole twenties minus one, so the four entries cover 20 to 99.
	/// </summary>
	private static readonly string[] scoreWords = new string[4]
	{
		StringTable2.Lookup(-2076917989),
		StringTable2.Lookup(-2076917993),
		StringTable2.Lookup(-2076918016),
		StringTable2.Lookup(-2076917968)
	};

	/// <summary>
	/// Indexed by number - 1 in AppendNumber, so it covers values 1 to 9.
	/// </summary>
	private static readonly string[] hundredWords = new string[9]
	{
		StringTable2.Lookup(-2076917983),
		StringTable2.Lookup(-2076917922),
		StringTable2.Lookup(-2076917937),
		StringTable2.Lookup(-2076917889),
		StringTable2.Lookup(-2076917912),
		StringTable2.Lookup(-2076917863),
		StringTable2.Lookup(-2076917877),
		StringTable2.Lookup(-2076917829),
		StringTable2.Lookup(-2076917846)
	};

	/// <summary>
	/// Indexed by group2 - 1 in FormatGroup, so it covers groups 1 to 3.
	/// </summary>
	private static readonly string[] groupWords = new string[3]
	{
		StringTable2.Lookup(-2076917794),
		StringTable2.Lookup(-2076917813),
		StringTable2.Lookup(-2076917818)
	};

	internal override void AppendNumberSplit(StringBuilder result, int numWholeUnits, int fractionalPart, bool gramsSpecified, bool kgSpecified, bool hasUnits, bool hasNumber, List<int> groups, int lastGroup)
	{
		// Zero whole units add nothing.
		if (numWholeUnits == 0)
		{
			return;
		}
		// A single whole unit with no fraction, exactly one group and no grams flag is written as
		// one fixed word instead.
		if (!gramsSpecified && numWholeUnits == 1 && fractionalPart == 0 && groups.Count == 1)
		{
			AppendWord(result, StringTable2.Lookup(-2076917775), false);
			return;
		}
		// Two groups where groups[1] is 1 and lastGroup is 1 add nothing.
		if (groups.Count == 2 && groups[1] == 1 && lastGroup == 1)
		{
			return;
		}
		// The first word gets a leading separator only when a fraction or any groups are present.
		bool needSpace = fractionalPart > 0 || groups.Count > 0;
		if (numWholeUnits < 20)
		{
			NumberWordFormatter.AppendWordWithSeparator(result, GetUnitWord(numWholeUnits, true), needSpace, GetFinalSeparator());
		}
		else
		{
			// Values of twenty or more split into twenties and a remainder. For 47, num is 2,
			// scoreWords[1] is written and 7 is left, so the unit word for 7 follows after a
			// hyphen. For 60 the remainder is 0 and no unit word is added.
			int num = numWholeUnits / 20;
			numWholeUnits -= 20 * num;
			NumberWordFormatter.AppendWordWithSeparator(result, scoreWords[num - 1], needSpace, GetFinalSeparator());
			if (numWholeUnits != 0)
			{
				NumberWordFormatter.AppendWordWithSeparator(result, GetUnitWord(numWholeUnits, true), true, GetHyphen());
			}
		}
		// Without the grams flag a trailing word is appended; it is the same string that
		// GetConjunction returns.
		if (!gramsSpecified)
		{
			AppendWord(result, StringTable2.Lookup(-2076917791), false);
		}
	}

	internal override void AppendNumber(StringBuilder result, int number, bool useFeminineForm, bool gramsSpecified, bool kgSpecified, bool hasUnits, bool hasNumber, List<int> groups, int lastGroup)
	{
		// kgSpecified is passed as AppendWord's flag for the hundreds word. The trailing
		// conjunction word follows unless the feminine or grams flag is set.
		AppendWord(result, hundredWords[number - 1], kgSpecified);
		if (!useFeminineForm && !gramsSpecified)
		{
			AppendWord(result, StringTable2.Lookup(-2076917791), false);
		}
	}

	internal override string FormatGroup(int group2, bool gramsSpecified, int lastGroup, List<int> groups)
	{
		return groupWords[group2 - 1];
	}

	internal override string GetSignWord(bool isLast)
	{
		if (!isLast)
		{
			return StringTable2.Lookup(-2076918244);
		}
		return StringTable2.Lookup(-2076887555);
	}

	protected override string GetConjunction()
	{
		return StringTable2.Lookup(-2076917791);
	}

	protected override string GetHyphen()
	{
		return StringTable2.Lookup(-2076918264);
	}

	protected override string GetFinalSeparator()
	{
		return StringTable2.Lookup(-2076918266);
	}

	protected override string GetSeparator()
	{
		return StringTable2.Lookup(-2076895500);
	}

	internal override bool HasSpecialForm()
	{
		return true;
	}

	/// <summary>
	/// Every value except 1000 is supported.
	/// </summary>
	internal override bool IsSupported(long value)
	{
		return value != 1000;
	}

	internal override bool IsOmitted(bool gramsSpecified, int numWholeUnits, List<int> groups, int lastGroup)
	{
		return true;
	}

	protected override string[] GetAlternateUnitWords()
	{
		return unitWords;
	}

	protected override string[] GetUnitWords()
	{
		throw new InvalidOperationException();
	}

	protected override string[] GetTensWords()
	{
		throw new InvalidOperationException();
	}

	protected override string[] GetAlternateTensWords()
	{
		throw new InvalidOperationException();
	}

	internal override string GetNegativeWord()
	{
		return StringTable2.Lookup(-2076918222);
	}
}
