/*
 * Supplies a number-to-words base class with four word tables and with overrides that pick word
 * forms from a number and grammatical flags. The tables hold 19, 19, 8 and 8 entries and are
 * shared static arrays, returned without copying. Most overrides append through the base's eiyr,
 * using a table string for a few special numbers and otherwise falling back to the base's eiyr or
 * eiys lookups.
 */
using System;
using System.Text;
using System.Collections.Generic;

internal sealed class PluralNounFormatter : NumberWordsBase
{
    public PluralNounFormatter() 
    {
    }

    private static readonly string[] wordsFrom1To19 = {
        StringTable.cgza(1247121701), StringTable.cgza(1247121681), StringTable.cgza(1247121679), StringTable.cgza(1247121669), StringTable.cgza(1247121642), StringTable.cgza(1247121632), StringTable.cgza(1247121617),
            StringTable.cgza(1247121613), StringTable.cgza(1247121594), StringTable.cgza(1247121590), StringTable.cgza(1247121570), StringTable.cgza(1247121554), StringTable.cgza(1247121539), StringTable.cgza(1247121532), StringTable.cgza(1247121499),
            StringTable.cgza(1247121492), StringTable.cgza(1247121469), StringTable.cgza(1247121452), StringTable.cgza(1247121436)};

    private static readonly string[] ordinalWords = {
        StringTable.cgza(1247121411), StringTable.cgza(1247123448), StringTable.cgza(1247123444), StringTable.cgza(1247123419), StringTable.cgza(1247123406), StringTable.cgza(1247123387), StringTable.cgza(1247123370), StringTable.cgza(1247123366), StringTable.cgza(1247123347),
            StringTable.cgza(1247123342), StringTable.cgza(1247123321), StringTable.cgza(1247123304), StringTable.cgza(1247123288), StringTable.cgza(1247123272), StringTable.cgza(1247123253), StringTable.cgza(1247123237), StringTable.cgza(1247123212), StringTable.cgza(1247123186),
            StringTable.cgza(1247123169)};

    private static readonly string[] tensWords = {
        StringTable.cgza(1247123159), StringTable.cgza(1247123136), StringTable.cgza(1247123121), StringTable.cgza(1247123096), StringTable.cgza(1247123082), StringTable.cgza(1247123059), StringTable.cgza(1247123042), StringTable.cgza(1247123026)};

    private static readonly string[] hundredsWords = {
        StringTable.cgza(1247123010), StringTable.cgza(1247122994), StringTable.cgza(1247122978), StringTable.cgza(1247122959), StringTable.cgza(1247122936), StringTable.cgza(1247122919), StringTable.cgza(1247122901), StringTable.cgza(1247122884)};

    protected override void afvf(
		StringBuilder formatBuf,
		int number,
		int multiplier, 
		bool isPlural, 
		bool isGenitive, 
		bool isNominative, 
		bool isAccusative,
		List<int> unitIds, 
		int parentId)
	{
		// Plural units under a nonzero parentId get their own words for 1 and 2; the word is then
		// appended with afvf() passed as the fourth argument.
		var value = GetUnitWord(number, isPlural, parentId);
		eiyr(formatBuf, value, true, afvf());
	}

	protected override void afvh(
		StringBuilder formatBuf,
		int number,
		int multiplier,
		bool isPlural,
		bool isGenitive,
		bool isNominative,
		bool isAccusative,
		List<int> unitIds,
		int parentId)
	{
		// isAccusative fills GetCaseWord's third parameter, so the special plural form for 3 is
		// used only when isAccusative is false.
		eiyr(formatBuf, GetCaseWord(number, isPlural, isAccusative), true);
	}

	protected override void afva(
		StringBuilder formatBuf,
		int number,
		int multiplier,
		int magnitude,
		bool isPlural,
		bool isGenitive,
		bool isNominative,
		bool isAccusative,
		List<int> unitIds,
		int parentId)
	{
		// Joins the case word for number, the afvf() string and the eiyr form of multiplier, then
		// appends the result as one piece.
		String word = GetCaseWord(number, isPlural, isAccusative) +
			afvf() +
			eiyr(multiplier, isPlural);
		eiyr(formatBuf, word, true, afvf());
	}

	private string GetUnitWord(int number, bool isPlural, int parentId)
	{
		// Both conditions are needed: singular 1, or plural 1 with parentId 0, falls through to
		// eiyr(number, isPlural) like every other number.
		if (isPlural && parentId != 0 /*nonempty*/)
		{
			switch (number)
			{
				case 1:
				{
					return StringTable.cgza(1247122859);
				}
				case 2:
				{
					return StringTable.cgza(1247122855);
				}
			}
		}

		return eiyr(number, isPlural);
	}

	private string GetCaseWord(int number, bool isPlural, bool isGenitive)
	{
		// Only plural 3 with the flag false is special; plural 3 with the flag true, or singular
		// 3, goes to eiys.
		if (isPlural && !isGenitive && number == 3)
		{
			return StringTable.cgza(1247122835);
		}

		return eiys(number, isPlural);
	}

	internal override void afva(StringBuilder formatBuf,
		int number, 
		bool isPlural,
		bool isGenitive,
		bool isNominative,
		bool isAccusative,
		bool isInessive, 
		List<int> unitIds,
		int multiplierId)
	{
		// Number 1 gets no prefix, and its ending is appended with true; any other number, such as
		// 6, gets GetPrefixWord first and then the ending with false.
		if (number != 1)
		{
			eiyr(formatBuf, GetPrefixWord(number, isPlural, isGenitive), 
				true);
		}

		eiyr(formatBuf, GetEnding(isPlural, isGenitive),
			number == 1 ? true : false);
	}

	/// <param name="number">Number to format.</param>
	/// <param name="isPlural">Indicates whether plural format is used.</param>
	/// <param name="isGenitive">Indicates whether genitive format is used.</param>
	private string GetPrefixWord(int number, bool isPlural, bool isGenitive)
	{
		switch (number)
		{
			case 2:
			{
				return StringTable.cgza(1247122829);
			}
			case 6:
			{
				// Six has a special prefix only in plural or genitive; a singular non-genitive 6
				// breaks out to the generic word.
				if (isPlural || isGenitive)
				{
					return StringTable.cgza(1247122810);
				}
				break;
			}
		}

		// The generic prefix always asks eiyr for the plural form, whatever isPlural says.
		return eiyr(number, true);
	}

	private static string GetEnding(bool isPlural, bool isGenitive)
	{
		if (!isPlural && !isGenitive)
		{
			// Singular non-genitive gets one ending; plural, genitive or both share the other.
			return StringTable.cgza(1247122807);
		}

		return StringTable.cgza(1247122787);
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override string afva()
	{
		return string.Empty;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool afvb()
	{
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override string afvh()
	{
		return StringTable.cgza(1247032340);
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override string afvc()
	{
		return StringTable.cgza(1247037702);
	}

	internal override string GetBoolForm(bool hasPlus)
	{
		if (!hasPlus)
		{
			return StringTable.cgza(1247122777);
		}
		return StringTable.cgza(1247122773);
	}

	internal override string GetCountForm(int form, bool isPlural, int number, List<int> positions)
	{
		switch (form)
		{
			case 1:
				// For singular counts, the base's eiyr check over positions can replace the digit
				// rule with its own string.
				if (!isPlural && eiyr(positions, form))
				{
					return StringTable.cgza(1247122754);
				}
				int specialLast = -1;
				// Picks among three endings by the last digits. A multiple of 100 keeps -1, as 11
				// to 19 do: 100, 300 and 1200 all give -1. Otherwise the last digit: 21 gives 1,
				// 23 gives 3, 25 gives 5.
				int lastTwo = number % 100;
				if (lastTwo == 0)
				{
					specialLast = -1;
				} 
				else if (lastTwo < 10 || lastTwo >= 20)
				{
					specialLast = number % 10;
				}
				// Results: 0 or 1 share one ending, 2 to 4 another, and everything else gets the
				// default. So 20 gives 0 and 42 gives 2, while 10 or 110 keeps -1, like 11 to 19,
				// and gets the default. A negative count such as -21 yields -1 from the C#
				// remainder and also gets the default.
				switch (specialLast)
				{
					case 0:
					case 1:
						return StringTable.cgza(1247122731);
					case 2:
					case 3:
					case 4:
						return StringTable.cgza(1247122712);
					default:
						return StringTable.cgza(1247122701);
				}
			case 2:
				return StringTable.cgza(1247122674);
			case 3:
				return StringTable.cgza(1247122668);
		}

		// Forms other than 1, 2 and 3, including 0, throw.
		throw new ArgumentOutOfRangeException(StringTable.cgza(1247122652));
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override string[] afvi()
	{
		return ordinalWords;
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override string[] afvj()
	{
		return wordsFrom1To19;
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override string[] afvk()
	{
		return hundredsWords;
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override string[] afvl()
	{
		return tensWords;
	}
}
