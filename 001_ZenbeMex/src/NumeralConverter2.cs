/*
 * Turns integers into text from string tables. ToWords and ToWordsDefault pick one table entry by
 * the value's remainder modulo the table length, and zero gives "nothing". ToPaddedDigits writes
 * each decimal digit from the digits table after leading padding. ToNumeral writes a place-value
 * form in four-digit groups, appending a unit suffix after each nonzero digit and a group suffix
 * after each nonzero group.
 */
using System.Collections.Generic;
using System.Text;

internal static class NumeralConverter2
{
	/// <summary>
	/// lowerNames and upperNames both hold 46 entries, and ToWords chooses between them by its
	/// uppercase flag; their length is the modulus.
	/// </summary>
	private static readonly string[] lowerNames = new string[46]
	{
		StringTable.cgza(1247115631), StringTable.cgza(1247115622), StringTable.cgza(1247115613), StringTable.cgza(1247115604), StringTable.cgza(1247115587),
		StringTable.cgza(1247115578), StringTable.cgza(1247115569), StringTable.cgza(1247115560), StringTable.cgza(1247115559), StringTable.cgza(1247115550),
		StringTable.cgza(1247115541), StringTable.cgza(1247115532), StringTable.cgza(1247115515), StringTable.cgza(1247115506), StringTable.cgza(1247115497),
		StringTable.cgza(1247115488), StringTable.cgza(1247115487), StringTable.cgza(1247115478), StringTable.cgza(1247115469), StringTable.cgza(1247115460),
		StringTable.cgza(1247115443), StringTable.cgza(1247115434), StringTable.cgza(1247115425), StringTable.cgza(1247115416), StringTable.cgza(1247115415),
		StringTable.cgza(1247115406), StringTable.cgza(1247115397), StringTable.cgza(1247115388), StringTable.cgza(1247115371), StringTable.cgza(1247115362),
		StringTable.cgza(1247115353), StringTable.cgza(1247115344), StringTable.cgza(1247115343), StringTable.cgza(1247115334), StringTable.cgza(1247115325),
		StringTable.cgza(1247115316), StringTable.cgza(1247115299), StringTable.cgza(1247115290), StringTable.cgza(1247115281), StringTable.cgza(1247115272),
		StringTable.cgza(1247115271), StringTable.cgza(1247117310), StringTable.cgza(1247117301), StringTable.cgza(1247117292), StringTable.cgza(1247117275),
		StringTable.cgza(1247117266)
	};

	private static readonly string[] upperNames = new string[46]
	{
		StringTable.cgza(1247117257), StringTable.cgza(1247117248), StringTable.cgza(1247117247), StringTable.cgza(1247117238), StringTable.cgza(1247117229),
		StringTable.cgza(1247117220), StringTable.cgza(1247117203), StringTable.cgza(1247117194), StringTable.cgza(1247117185), StringTable.cgza(1247117176),
		StringTable.cgza(1247117175), StringTable.cgza(1247117166), StringTable.cgza(1247117157), StringTable.cgza(1247117148), StringTable.cgza(1247117131),
		StringTable.cgza(1247117122), StringTable.cgza(1247117113), StringTable.cgza(1247117104), StringTable.cgza(1247117103), StringTable.cgza(1247117094),
		StringTable.cgza(1247117085), StringTable.cgza(1247117076), StringTable.cgza(1247117059), StringTable.cgza(1247117050), StringTable.cgza(1247117041),
		StringTable.cgza(1247117032), StringTable.cgza(1247117031), StringTable.cgza(1247117022), StringTable.cgza(1247117013), StringTable.cgza(1247117004),
		StringTable.cgza(1247116987), StringTable.cgza(1247116978), StringTable.cgza(1247116969), StringTable.cgza(1247116960), StringTable.cgza(1247116959),
		StringTable.cgza(1247116950), StringTable.cgza(1247116941), StringTable.cgza(1247116932), StringTable.cgza(1247116915), StringTable.cgza(1247116906),
		StringTable.cgza(1247116897), StringTable.cgza(1247116888), StringTable.cgza(1247116887), StringTable.cgza(1247116878), StringTable.cgza(1247116869),
		StringTable.cgza(1247116860)
	};

	/// <summary>
	/// Holds 48 entries, mostly the same lookups as lowerNames in another order plus two others;
	/// its length is the modulus in ToWordsDefault.
	/// </summary>
	private static readonly string[] defaultNames = new string[48]
	{
		StringTable.cgza(1247115631), StringTable.cgza(1247115613), StringTable.cgza(1247117292), StringTable.cgza(1247115397), StringTable.cgza(1247115425),
		StringTable.cgza(1247115353), StringTable.cgza(1247115362), StringTable.cgza(1247115443), StringTable.cgza(1247115478), StringTable.cgza(1247115271),
		StringTable.cgza(1247115416), StringTable.cgza(1247117310), StringTable.cgza(1247117266), StringTable.cgza(1247117275), StringTable.cgza(1247115569),
		StringTable.cgza(1247115281), StringTable.cgza(1247115487), StringTable.cgza(1247117301), StringTable.cgza(1247115488), StringTable.cgza(1247115469),
		StringTable.cgza(1247115415), StringTable.cgza(1247115434), StringTable.cgza(1247115272), StringTable.cgza(1247115334), StringTable.cgza(1247115604),
		StringTable.cgza(1247116843), StringTable.cgza(1247115406), StringTable.cgza(1247115578), StringTable.cgza(1247115559), StringTable.cgza(1247115299),
		StringTable.cgza(1247115344), StringTable.cgza(1247115550), StringTable.cgza(1247115371), StringTable.cgza(1247115541), StringTable.cgza(1247115587),
		StringTable.cgza(1247115460), StringTable.cgza(1247115622), StringTable.cgza(1247115532), StringTable.cgza(1247115560), StringTable.cgza(1247115290),
		StringTable.cgza(1247115325), StringTable.cgza(1247115343), StringTable.cgza(1247115515), StringTable.cgza(1247116834), StringTable.cgza(1247115388),
		StringTable.cgza(1247115316), StringTable.cgza(1247115497), StringTable.cgza(1247115506)
	};

	/// <summary>
	/// Indexed directly by a digit from 0 to 9; entry 0 is also the padding that ToPaddedDigits
	/// uses.
	/// </summary>
	private static readonly string[] digits = new string[10]
	{
		StringTable.cgza(1247116825), StringTable.cgza(1247116816), StringTable.cgza(1247116815), StringTable.cgza(1247116806), StringTable.cgza(1247116797),
		StringTable.cgza(1247116788), StringTable.cgza(1247116771), StringTable.cgza(1247116762), StringTable.cgza(1247116753), StringTable.cgza(1247116744)
	};

	/// <summary>
	/// Indexed by a digit's place within its four-digit group; place 0 has no suffix, and the four
	/// entries allow at most four digits per group.
	/// </summary>
	private static readonly string[] unitSuffixes = new string[4]
	{
		string.Empty, StringTable.cgza(1247116743), StringTable.cgza(1247116734), StringTable.cgza(1247116725)
	};

	/// <summary>
	/// Indexed by a group's place; group 0 gets no suffix.
	/// </summary>
	private static readonly string[] groupSuffixes = new string[3]
	{
		string.Empty, StringTable.cgza(1247116716), StringTable.cgza(1247116699)
	};

	internal static string ToWords(long value, bool uppercase)
	{
		string[] array = ((!uppercase) ? lowerNames : upperNames);
		if (value == 0L)
		{
			return "nothing";
		}
		// For example, 47 in lowercase gives 47 % 46 = 1, the second entry, and 46 wraps to the
		// first. A negative value leaves a negative remainder and throws IndexOutOfRangeException.
		return array[value % array.Length];
	}

	internal static string ToWordsDefault(long value)
	{
		if (value == 0L)
		{
			return "nothing";
		}
		return defaultNames[value % defaultNames.Length];
	}

	public static string ToPaddedDigits(long value, int digitCount)
	{
		List<int> list = DigitSplitter.Split(value, 1);
		StringBuilder stringBuilder = new StringBuilder();
		// Pads only when digitCount exceeds the number of split digits and never truncates:
		// digitCount 5 with three digits prepends two copies of digits[0].
		for (int padding = digitCount - list.Count; padding > 0; padding--)
		{
			stringBuilder.Append(digits[0]);
		}
		// The split list is read from its last entry down to index 0, so the last entry is written
		// first.
		for (int index = list.Count - 1; index >= 0; index--)
		{
			stringBuilder.Append(digits[list[index]]);
		}
		return stringBuilder.ToString();
	}

	public static string ToNumeral(long value)
	{
		// Single digits skip grouping and come straight from the table.
		if (value < 10L)
		{
			return digits[value];
		}
		StringBuilder stringBuilder = new StringBuilder();
		// From 10000 up, the first nonzero digit is printed even when it is 1, so the leading
		// place never appears as a bare suffix; the flag clears after that digit.
		bool forceDigit = value >= 10000;
		List<int> groups = DigitSplitter.Split(value, 4);
		for (int groupIndex = groups.Count - 1; groupIndex >= 0; groupIndex--)
		{
			List<int> groupDigits = DigitSplitter.Split(groups[groupIndex], 1);
			for (int digitIndex = groupDigits.Count - 1; digitIndex >= 0; digitIndex--)
			{
				int digit = groupDigits[digitIndex];
				if (digit == 0)
				{
					continue;
				}
				// A 1 in places 1 to 3 is shown by its unit suffix alone, while place 0 and any
				// digit above 1 print the digit. With value 15 and group digits [5, 1], index 1
				// writes only unitSuffixes[1], then index 0 writes digits[5] and the empty suffix.
				if ((digit > 1 || digitIndex == 0) | forceDigit)
				{
					stringBuilder.Append(digits[digit]);
				}
				stringBuilder.Append(unitSuffixes[digitIndex]);
				forceDigit = false;
			}
			// Appended only when the group has a non-zero digit; groupSuffixes has three
			// entries, so a fourth group throws IndexOutOfRangeException.
			if (groups[groupIndex] != 0)
			{
				stringBuilder.Append(groupSuffixes[groupIndex]);
			}
		}
		return stringBuilder.ToString();
	}
}
