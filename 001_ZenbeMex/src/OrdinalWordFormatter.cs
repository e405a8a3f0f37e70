/*
 * Supplies the words and grammar choices for a NumberWordFormatter subclass. There are four word
 * tables, units and tens, each with a normal set and an alternate set. There are also override
 * hooks for small numbers, tens, compounds, group words, signs and a multiplier-plus-suffix form.
 * Each hook picks strings from the string table by the number and by flags such as capitalize,
 * female and level; words are joined with GetSeparator. Most special cases cover just one or two
 * numbers and fall back to the table lookups otherwise.
 */
using System;
using System.Collections.Generic;
using System.Text;



internal sealed class OrdinalWordFormatter : NumberWordFormatter
{
	/// <summary>
	/// There are nineteen entries, as many as in unitWords.
	/// </summary>
	private static readonly string[] alternateUnitWords = new string[]
	{
		StringTable2.Lookup(-2076921054), StringTable2.Lookup(-2076920994), StringTable2.Lookup(-2076921004), StringTable2.Lookup(-2076921022), StringTable2.Lookup(-2076920969), StringTable2.Lookup(-2076920979), StringTable2.Lookup(-2076920930), StringTable2.Lookup(-2076920950), StringTable2.Lookup(-2076920953), StringTable2.Lookup(-2076920909),
		StringTable2.Lookup(-2076920913), StringTable2.Lookup(-2076920865), StringTable2.Lookup(-2076920888), StringTable2.Lookup(-2076920839), StringTable2.Lookup(-2076920864), StringTable2.Lookup(-2076921327), StringTable2.Lookup(-2076921286), StringTable2.Lookup(-2076921303), StringTable2.Lookup(-2076921255)
	};

	private static readonly string[] unitWords = new string[]
	{
		StringTable2.Lookup(-2076921272), StringTable2.Lookup(-2076921275), StringTable2.Lookup(-2076921231), StringTable2.Lookup(-2076921248), StringTable2.Lookup(-2076921205), StringTable2.Lookup(-2076921216), StringTable2.Lookup(-2076921161), StringTable2.Lookup(-2076921181), StringTable2.Lookup(-2076921128), StringTable2.Lookup(-2076921141),
		StringTable2.Lookup(-2076921146), StringTable2.Lookup(-2076921099), StringTable2.Lookup(-2076921115), StringTable2.Lookup(-2076920555), StringTable2.Lookup(-2076920526), StringTable2.Lookup(-2076920542), StringTable2.Lookup(-2076920503), StringTable2.Lookup(-2076920449), StringTable2.Lookup(-2076920466)
	};

	/// <summary>
	/// Both tens tables hold eight entries each.
	/// </summary>
	private static readonly string[] alternateTensWords = new string[]
	{
		StringTable2.Lookup(-2076920420), StringTable2.Lookup(-2076920435), StringTable2.Lookup(-2076920386), StringTable2.Lookup(-2076920411), StringTable2.Lookup(-2076920361), StringTable2.Lookup(-2076920328), StringTable2.Lookup(-2076920337), StringTable2.Lookup(-2076920801)
	};

	private static readonly string[] tensWords = new string[]
	{
		StringTable2.Lookup(-2076920817), StringTable2.Lookup(-2076920769), StringTable2.Lookup(-2076920785), StringTable2.Lookup(-2076920748), StringTable2.Lookup(-2076920763), StringTable2.Lookup(-2076920724), StringTable2.Lookup(-2076920686), StringTable2.Lookup(-2076920703)
	};

	public OrdinalWordFormatter()
	{
	}

	protected override void AppendSmallNumber(StringBuilder sb, int n, int max, bool capitalize, bool compoundMode, bool ordinal, bool female, List<int> stack, int level)
	{
		// Only n, the capitalize flag and the level choose the word; the other arguments are not
		// used here.
		string value = GetUnitForm(n, capitalize, level);
		NumberWordFormatter.AppendWordWithSeparator(sb, value, true, GetSeparator());
	}

	protected override void AppendTensWord(StringBuilder sb, int n, int max, bool capitalize, bool compoundMode, bool ordinal, bool female, List<int> stack, int level)
	{
		AppendWord(sb, GetTensForm(n, capitalize, female), true);
	}

	protected override void AppendCompound(StringBuilder sb, int n, int max, int min, bool capitalize, bool compoundMode, bool ordinal, bool female, List<int> stack, int level)
	{
		// A compound is built from the tens form for n, the separator and the unit word for max,
		// and is appended as a single word.
		string value = GetTensForm(n, capitalize, female) + GetSeparator() + GetUnitWord(max, capitalize);
		NumberWordFormatter.AppendWordWithSeparator(sb, value, true, GetSeparator());
	}

	private string GetUnitForm(int number, bool special, int level)
	{
		// With the special flag set at a nonzero level, 1 and 2 take their own strings; other
		// numbers, and any number at level 0, use the plain unit word.
		if (special && level != 0)
		{
			switch (number)
			{
			case 1:
				return StringTable2.Lookup(-2076920656);
			case 2:
				return StringTable2.Lookup(-2076920660);
			}
		}
		return GetUnitWord(number, special);
	}

	private string GetTensForm(int number, bool special, bool female)
	{
		// Only tens number 3 has an override, and only when special is set and female is not.
		if (special && !female && number == 3)
		{
			return StringTable2.Lookup(-2076920616);
		}
		return GetTensWord(number, special);
	}

	internal override void AppendNumber(StringBuilder sb, int n, bool compoundMode, bool minified, bool capitalize, bool compressed, bool ordinal, List<int> stack, int level)
	{
		// For n = 1, only the suffix word is written, with true as AppendWord's last argument. Any
		// other n first gets a multiplier word, then the suffix with false.
		if (n != 1)
		{
			AppendWord(sb, GetMultiplierWord(n, compoundMode, minified), true);
		}
		AppendWord(sb, GetSuffixWord(compoundMode, minified), n == 1);
	}

	private string GetMultiplierWord(int number, bool first, bool second)
	{
		// 2 always maps to its own string. 6 does so only when either flag is set; otherwise it
		// falls through to GetUnitWord with special set.
		switch (number)
		{
		case 2:
			return StringTable2.Lookup(-2076920630);
		case 6:
			if (first || second)
			{
				return StringTable2.Lookup(-2076920633);
			}
			break;
		}
		return GetUnitWord(number, true);
	}

	private static string GetSuffixWord(bool first, bool second)
	{
		// The first suffix is used only when both flags are false; any other combination gets the
		// second.
		if (!first && !second)
		{
			return StringTable2.Lookup(-2076920580);
		}
		return StringTable2.Lookup(-2076920600);
	}

	protected override string GetConjunction()
	{
		return string.Empty;
	}

	internal override bool HasSpecialForm()
	{
		return false;
	}

	protected override string GetHyphen()
	{
		return StringTable2.Lookup(-2076895500);
	}

	internal override string GetNegativeWord()
	{
		return StringTable2.Lookup(-2076873754);
	}

	internal override string GetSignWord(bool plural)
	{
		if (!plural)
		{
			return StringTable2.Lookup(-2076920602);
		}
		return StringTable2.Lookup(-2076920046);
	}

	/// <summary>
	/// Part 1 picks the group word by the last digits. 101 → rest 1 → form 1; 23 → form 3; 12 →
	/// form −1 (default word), and so does 300.
	/// </summary>
	internal override string FormatGroup(int part, bool multiple, int n, List<int> stack)
	{
		switch (part)
		{
		case 1:
		{
			// A single group whose stack is all zero by IsAllZero gets its own word before any
			// digit test.
			if (!multiple && NumberWordFormatter.IsAllZero(stack, part))
			{
				return StringTable2.Lookup(-2076920049);
			}
			int form = -1;
			// A rest of 11–19 leaves form at −1, so teens take the default word. A rest ending in
			// zero takes form 0 and shares the word for 1: 120 gives rest 20, form 0, the first
			// word.
			int rest = n % 100;
			if (rest == 0)
			{
				form = -1;
			}
			else if (rest < 10 || rest >= 20)
			{
				form = n % 10;
			}
			switch (form)
			{
			case 0:
			case 1:
				return StringTable2.Lookup(-2076920016);
			case 2:
			case 3:
			case 4:
				return StringTable2.Lookup(-2076920027);
			default:
				return StringTable2.Lookup(-2076919990);
			}
		}
		case 2:
			return StringTable2.Lookup(-2076919937);
		case 3:
			return StringTable2.Lookup(-2076919959);
		default:
			// Any part other than 1, 2 or 3 throws.
			throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076919911));
		}
	}

	protected override string[] GetUnitWords()
	{
		return unitWords;
	}

	protected override string[] GetAlternateUnitWords()
	{
		return alternateUnitWords;
	}

	protected override string[] GetTensWords()
	{
		return tensWords;
	}

	protected override string[] GetAlternateTensWords()
	{
		return alternateTensWords;
	}
}
