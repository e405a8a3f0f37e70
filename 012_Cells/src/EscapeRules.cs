/*
 * Swaps the letters H, h, Y and y with t and å, in opposite directions for plain and escaped text.
 * ConsumeText turns 't' into 'h' and 'å' into 'y' and backslash-escapes H, Y, h and y.
 * ConsumeEscaped maps H and h to 't', Y and y to 'å', and escapes t and å. Every handled character
 * first flushes the pending run from start to index into the builder and records a code in
 * state.aefq. Any other character is passed to CharScanner.bdfn.
 */
using System.Text;

internal sealed class EscapeRules : TokenMatcher
{
	public override int ConsumeText(char[] chars, int index, int end, int start, StringBuilder builder, ConverterState state)
	{
		switch (chars[index])
		{
			case 'H':
			case 'Y':
			case 'h':
			case 'y':
				{
					if (start < index)
					{
						builder.Append(chars, start, index - start);
					}
					builder.Append('\\');
					builder.Append(chars[index]);
					state.aefq = 48;
					// -index - 2 equals ~(index + 1): for index 3 it returns -5, whose complement
					// 4 is the position after the handled character.
					return -index - 2;
				}
			case 't':
				if (start < index)
				{
					builder.Append(chars, start, index - start);
				}
				builder.Append('h');
				state.aefq = 25;
				return -index - 2;
			case 'å':
				if (start < index)
				{
					builder.Append(chars, start, index - start);
				}
				builder.Append('y');
				state.aefq = 17;
				return -index - 2;
		}
		return CharScanner.bdfn(chars, index, end, start, builder);
	}
	public override int ConsumeEscaped(char[] chars, int index, int end, int start, StringBuilder builder, ConverterState state)
	{
		switch (chars[index])
		{
			case 'H':
			case 'h':
				if (start < index)
				{
					builder.Append(chars, start, index - start);
				}
				builder.Append('t');
				state.aefq = 25;
				return -index - 2;
			case 'Y':
			case 'y':
				{
					if (start < index)
					{
						builder.Append(chars, start, index - start);
					}
					builder.Append('å');
					state.aefq = 17;
					return -index - 2;
				}
			case 't':
			case 'å':
				if (start < index)
				{
					builder.Append(chars, start, index - start);
				}
				builder.Append('\\');
				builder.Append(chars[index]);
				state.aefq = 48;
				return -index - 2;
		}
		return CharScanner.bdfn(chars, index, end, start, builder);
	}
}
