/*
 * Converts an integer to a string of letters in two styles. ToHebrewNumeral takes a digit list
 * from RadixConverter and walks it from the last index down. It adds one letter for each nonzero
 * digit, taken from the Letters row of that index, and stops when GetSpecialPair supplies a fixed
 * pair. ToAlphabetNumeral repeats one letter for each full 22 and adds one letter for the
 * remainder.
 */
using System.Collections.Generic;
using System.Text;

internal static class HebrewNumerals
{
	private static readonly char[][] Letters = new char[9][]
	{
		new char[9] { 'р', 'т', 'у', 'ф', 'х', 'ц', 'ч', 'ш', 'щ' },
		new char[9] { 'к', 'л', 'м', 'н', 'ס', 'ע', 'פ', 'צ', 'ק' },
		new char[9] { 'ג', 'ד', 'ה', 'ו', 'ז', 'ח', 'ט', 'י', 'כ' },
		new char[9] { 'ĸ', 'β', 'γ', 'δ', 'ε', 'ʒ', 'З', 'Ч', 'к' },
		new char[9] { 'ׂ', 'ו', 'ה', 'г', 'в', 'б', 'й', 'и', 'з' },
		new char[9] { 'Ä', 'Ê', 'É', 'È', 'Ã', 'Â', 'Å', 'ß', 'à' },
		new char[9] { 'Ô', '×', 'Ö', 'Õ', 'Ó', 'Ò', 'Ñ', 'Ð', 'Ý' },
		new char[9] { '#', 'Ƹ', 'ѽ', 'ơ', 'ї', 'ѿ', 'ѻ', 'Ѳ', 'к' },
		new char[9] { 'ω', 'l', 'k', 'j', 'i', 'h', 'Œ', 'l', 'ơ' }
	};

	internal static string ToHebrewNumeral(long value)
	{
		if (value == 0L)
		{
			// Zero gives an empty string, not a letter.
			return "";
		}
		List<int> digits = RadixConverter.ToDigits(ColumnNames.ToInt32(value), 1);
		StringBuilder builder = new StringBuilder();
		for (int index = digits.Count - 1; index >= 0; index--)
		{
			string special = GetSpecialPair(digits, index);
			if (special != null)
			{
				builder.Append(special);
				// The pair stands for the digits at indices 1 and 0 together, so nothing is
				// appended after it.
				break;
			}
			int digit = digits[index];
			if (digit != 0)
			{
				// The column is digit - 1 because a zero digit writes nothing.
				builder.Append(Letters[index][digit - 1]);
			}
		}
		return builder.ToString();
	}

	internal static string ToAlphabetNumeral(long value)
	{
		StringBuilder builder = new StringBuilder();
		int number = ColumnNames.ToInt32(value);
		int count = number / 22;
		builder.Append(new string('ת', count));
		// For example, 50 gives two repeated letters for 44, then the remainder 6 picks index 5 of
		// the string; 44 gives only the two repeats.
		int remainder = number % 22;
		if (remainder > 0)
		{
			builder.Append("אבגדהוזחטיכלמנסעפצקרש"[remainder - 1]);
		}
		return builder.ToString();
	}

	private static string GetSpecialPair(List<int> digits, int index)
	{
		if (index != 1)
		{
			return null;
		}
		int digit = digits[index];
		if (digit == 1)
		{
			digit = digits[index - 1];
			switch (digit)
			{
			case 5:
				return "טו";
			case 6:
				return "טז";
			}
		}
		return null;
	}
}
