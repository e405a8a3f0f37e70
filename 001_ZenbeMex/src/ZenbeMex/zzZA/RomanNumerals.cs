/*
 * Converts between positive integers and numerals built from a descending 13-entry table of values
 * and strings. Formatting is greedy, and parsing uses greedy matching plus a round-trip check.
 */
using System.Text;

namespace ZenbeMex.zzZA
{
	internal static class RomanNumerals
	{
		private static readonly (int Value, string Numeral)[] Numerals = new (int, string)[13]
		{
			(1000, YFP.O(-745837250)),
			(900, YFP.O(-745883438)),
			(500, YFP.O(-745837210)),
			(400, YFP.O(-745925037)),
			(100, YFP.O(-745846703)),
			(90, YFP.O(-745924993)),
			(50, YFP.O(-745837258)),
			(40, YFP.O(-745924976)),
			(10, YFP.O(-745846577)),
			(9, YFP.O(-745924932)),
			(5, YFP.O(-745835802)),
			(4, YFP.O(-745828814)),
			(1, YFP.O(-745852438))
		};

		/// <summary>
		/// Returns 0 for empty, leftover or non-canonical text. Greedy matching can accept repeats,
		/// such as two 900 entries, so the total is formatted again and must equal the lowercased
		/// input.
		/// </summary>
		public static int Parse(string text)
		{
			text = text.ToLowerInvariant();
			int total = 0;
			int position = 0;
			foreach (var entry in Numerals)
			{
				int value = entry.Value;
				string numeral = entry.Numeral;
				while (string.CompareOrdinal(text, position, numeral, 0, numeral.Length) == 0)
				{
					total += value;
					position += numeral.Length;
				}
			}
			if (position != text.Length || total == 0)
			{
				return 0;
			}
			if (!(Format(total) == text))
			{
				return 0;
			}
			return total;
		}

		/// <summary>
		/// Takes the largest entries first, so 1994 becomes the strings for 1000, 900, 90 and 4.
		/// Zero or a negative number gives an empty string.
		/// </summary>
		public static string Format(int number)
		{
			StringBuilder stringBuilder = new StringBuilder();
			foreach (var entry in Numerals)
			{
				int value = entry.Value;
				string numeral = entry.Numeral;
				while (number >= value)
				{
					stringBuilder.Append(numeral);
					number -= value;
				}
			}
			return stringBuilder.ToString();
		}
	}
}
