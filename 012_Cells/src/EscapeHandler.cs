/*
 * Handles one character during a text scan: '!' and 'r' or 'R' write replacement output, after any
 * pending text from start is flushed, and any other character goes to CharScanner.bdfn.
 */
using System.Text;

internal sealed class EscapeHandler : TokenMatcher
{
	public override
		int
		ConsumeText(char[] arr,
			int
			index,
			int
			end,
			int
			start,
			StringBuilder
			output,
			ConverterState
			state)
	{
		char c = arr[index];
		switch (c)
		{
		case '!':
			if (start < index)
			{
				output.Append(arr, start, index - start);
			}

			output.Append('\\');
			return -index - 2;
		case 'R':
		case 'r':
			if (start < index)
			{
				output.Append(arr, start, index - start);
			}

			output.Append(StringPool.Lookup(-187825212));
			index++;
			// Skips further r or R characters: OR with a space maps 'R' (82) to 'r' (114).
			while (index < end && (arr[index] | ' ') == 114)
			{
				index++;
			}

			state.aefq = 17;
			return -index - 1;
		}

		return CharScanner.bdfn(arr, index, end, start, output);
	}

	public
		override int ConsumeEscaped(char[] arr,
			int
			index,
			int
			end,
			int
			start,
			StringBuilder
			output,
			ConverterState
			state)
	{
		return CharScanner.bdfn(arr, index, end, start, output);
	}
}
