/*
 * Orders OMR elements by SortWeight, then by question name in natural order. Names are split into
 * alternating runs of digits and non-digits; two digit runs compare by numeric value, and any
 * other pair compares as strings.
 */
using System.Collections;
using System.Linq;
using Aspose.OMR.Model;

internal sealed class NaturalOrderComparer : IComparer
{
	public int Compare(object x, object y)
	{
		IOmrElement first = x as IOmrElement;
		IOmrElement second = y as IOmrElement;
		// Non-element arguments, nulls and null question names all compare as equal.
		if (first == null || second == null)
			return 0;

		string firstName = first.QuestionName;
		string secondName = second.QuestionName;
		if (firstName == null || secondName == null)
			return 0;

		if (first.SortWeight != second.SortWeight)
			return first.SortWeight - second.SortWeight;

		int firstIndex = 0;
		int secondIndex = 0;
		while (firstIndex < firstName.Length && secondIndex < secondName.Length)
		{
			string firstChunk = ReadChunk(firstName, ref firstIndex);
			string secondChunk = ReadChunk(secondName, ref secondIndex);

			int result;
			if (char.IsDigit(firstChunk[0]) && char.IsDigit(secondChunk[0]))
				result = ParseNumber(firstChunk).CompareTo(ParseNumber(secondChunk));
			else
				result = firstChunk.CompareTo(secondChunk);

			if (result != 0)
				return result;
		}

		// When all compared runs tie, the shorter name sorts first.
		return firstName.Length - secondName.Length;
	}

	private static string ReadChunk(string text, ref int index)
	{
		// The buffer is as long as the whole text, so the returned string carries trailing '\0'
		// padding after the run's characters.
		char[] chunk = new char[text.Length];
		int count = 0;
		char current = text[index];
		do
		{
			chunk[count++] = current;
			index++;
			if (index >= text.Length)
				break;
			current = text[index];
		} while (char.IsDigit(current) == char.IsDigit(chunk[0]));

		return new string(chunk);
	}

	private static int ParseNumber(string chunk)
	{
		// int.Parse accepts only ASCII digits, so other Unicode digits are mapped through
		// GetNumericValue. The Where filter then drops anything that is not a digit, such as the
		// '-' of -1 from the padding characters.
		if (!int.TryParse(chunk, out int number) && chunk.Length > 0)
		{
			char[] digits = chunk
				.Select(c => char.GetNumericValue(c).ToString()[0])
				.Where(c => char.IsDigit(c))
				.ToArray();
			number = int.Parse(new string(digits));
		}

		return number;
	}
}
