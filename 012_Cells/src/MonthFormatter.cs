/*
 * Rewrites single pattern letters between two letter sets, recording a TokenType in the shared
 * ConverterState for each handled letter. ConsumeText turns T/t into d and J/j into y, and escapes
 * literal d and y. ConsumeEscaped goes the other way and escapes J and T. Other characters go to
 * CharScanner.ConsumeDefault.
 */
using System.Text;

internal sealed class MonthFormatter : TokenMatcher
{
	public override int ConsumeText(char[] chars, int index, int end, int start, StringBuilder builder, ConverterState state)
	{
		switch (chars[index])
		{
		case 'T':
		case 't':
			// Text from start up to the current letter is flushed first so it stays ahead of the
			// replacement; when start equals index nothing is appended.
			if (start < index)
			{
				builder.Append(chars, start, index - start);
			}
			builder.Append('d');
			state.TokenType = 19;
			break;
		case 'J':
		case 'j':
			if (start < index)
			{
				builder.Append(chars, start, index - start);
			}
			builder.Append('y');
			state.TokenType = 17;
			break;
		case 'D':
		case 'Y':
		case 'd':
		case 'y':
			if (start < index)
			{
				builder.Append(chars, start, index - start);
			}
			builder.Append('\\');
			builder.Append(chars[index]);
			state.TokenType = 48;
			break;
		default:
			return CharScanner.ConsumeDefault(chars, index, end, start, builder);
		}
		// The handled position is returned in negative form; for example index 5 gives -7.
		return -index - 2;
	}

	public override int ConsumeEscaped(char[] chars, int index, int end, int start, StringBuilder builder, ConverterState state)
	{
		switch (chars[index])
		{
		case 'D':
		case 'd':
			if (start < index)
			{
				builder.Append(chars, start, index - start);
			}
			builder.Append('T');
			state.TokenType = 19;
			break;
		case 'Y':
		case 'y':
			if (start < index)
			{
				builder.Append(chars, start, index - start);
			}
			builder.Append('J');
			state.TokenType = 17;
			break;
		case 'J':
		case 'T':
		case 'j':
		case 't':
			if (start < index)
			{
				builder.Append(chars, start, index - start);
			}
			builder.Append('\\');
			builder.Append(chars[index]);
			state.TokenType = 48;
			break;
		default:
			return CharScanner.ConsumeDefault(chars, index, end, start, builder);
		}
		return -index - 2;
	}
}
