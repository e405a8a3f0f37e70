/*
 * Scores how well a byte buffer fits an encoding based on escape sequences, weighing ESC bytes
 * that begin one of the given sequences against those that do not, and crediting SO and SI bytes.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal abstract class FormatDetector : NamedItemBase
{
	protected FormatDetector()
	{
	}

	internal static int ScoreEscapes(byte[] data, int length, byte[][] escapeSequences)
	{
		int position = 0;
		int hits = 0;
		int score;
		int misses = 0;
		int shifts = 0;
		for (; position < length; position++)
		{
			if (data[position] == 27)
			{
				int matched = MatchEscapeSequence(data, length, position, escapeSequences);
				if (matched > 0)
				{
					hits++;
					// Skips to the last byte of the matched sequence, and the loop's increment
					// moves past it.
					position += matched - 1;
				}
				else
				{
					misses++;
				}
			}
			if (data[position] == 14 || data[position] == 15)
			{
				shifts++;
			}
		}
		if (hits == 0)
		{
			return 0;
		}
		// Example: 3 hits, 1 miss and no SO or SI bytes give (300 - 100) / 4 = 50; hits plus
		// shifts is 3, which is 2 short of 5, so 20 is taken off, leaving 30.
		score = (100 * hits - 100 * misses) / (hits + misses);
		if (hits + shifts < 5)
		{
			score -= (5 - (hits + shifts)) * 10;
		}
		if (score < 0)
		{
			score = 0;
		}
		return score;
	}

	private static int MatchEscapeSequence(byte[] data, int length, int position, byte[][] escapeSequences)
	{
		int matched = 0;
		for (int i = 0; i < escapeSequences.Length; i++)
		{
			byte[] sequence = escapeSequences[i];
			if (length - position >= sequence.Length)
			{
				// Starts at index 1 because the caller has already found ESC at data[position]. A
				// sequence matches only if every later byte matches, so a one-byte sequence never
				// matches and the first full match in array order wins.
				for (int j = 1; j < sequence.Length; j++)
				{
					if (sequence[j] == data[position + j])
					{
						matched++;
					}
					else
					{
						matched = 0;
					}
					if (matched == sequence.Length - 1)
					{
						return sequence.Length;
					}
				}
			}
			matched = 0;
		}
		return matched;
	}
}
