/*
 * Turns a token list into an HUX holding a step and an offset. Parse rebuilds the tokens as text,
 * trims outer spaces, then splits it at the first 'n'. ParseInteger reads each part and returns
 * int.MinValue to signal failure. Any other token kind or unreadable part yields null.
 */
using System.Collections.Generic;
using System.Text;

namespace ZenbeMex.Tables;

/// <summary>
/// Parses a CSS step expression of the form "an+b" from a token list into its step and offset.
/// </summary>
internal static class NthExpressionParser
{
	internal static HUX Parse(IList<PU9> tokens)
	{
		if (tokens == null || tokens.Count == 0)
		{
			return null;
		}
		StringBuilder builder = new StringBuilder();
		for (int index = 0; index < tokens.Count; index++)
		{
			PU9 token = tokens[index];
			if (token.t('+') || token.t('-'))
			{
				char c = ((EU9)token).v();
				builder.Append(c);
				continue;
			}
			switch (token.c())
			{
			case sC3.Identifier:
				builder.Append(((sUX)token).v());
				break;
			case sC3.Number:
			case sC3.Dimension:
			{
				DU9 numberToken = (DU9)token;
				if (!numberToken.n())
				{
					return null;
				}
				// When B() holds and the value is positive, a '+' is written first, so the sign
				// stays in the rebuilt text.
				if (numberToken.B() && numberToken.t() > 0.0)
				{
					builder.Append('+');
				}
				builder.Append(bu.A3(numberToken.t()));
				if (token.c() == sC3.Dimension)
				{
					builder.Append(((hU9)numberToken).v());
				}
				break;
			}
			case sC3.Whitespace:
				builder.Append(' ');
				break;
			default:
				return null;
			}
		}
		// Each whitespace token became a single space, so only spaces need trimming here.
		int leadingSpaces = 0;
		for (int m = 0; m < builder.Length && builder[m] == ' '; m++)
		{
			leadingSpaces++;
		}
		if (leadingSpaces > 0)
		{
			builder.Remove(0, leadingSpaces);
		}
		int trailingSpaces = 0;
		for (int position = builder.Length - 1; position >= 0 && builder[position] == ' '; position--)
		{
			trailingSpaces++;
		}
		if (trailingSpaces > 0)
		{
			builder.Remove(builder.Length - trailingSpaces, trailingSpaces);
		}
		string text = MN.e(builder.ToString());
		if (text.Length == 0)
		{
			return null;
		}
		// Two fixed keywords map straight to (2, 0) and (2, 1).
		if (text == YFP.O(-746425180))
		{
			return new HUX(2, 0);
		}
		if (text == YFP.O(-746425169))
		{
			return new HUX(2, 1);
		}
		int nIndex = text.IndexOf('n');
		if (nIndex >= 0)
		{
			string stepText = text.Substring(0, nIndex);
			string offsetText = text.Substring(nIndex + 1);
			// An empty step means 1. allowSignOnly lets "-n+3" give step -1 from "-" and offset 3
			// from "+3".
			int step = ((stepText.Length > 0) ? NthExpressionParser.ParseInteger(stepText, skipSpaces: false, allowSignOnly: true) : 1);
			if (step == int.MinValue)
			{
				return null;
			}
			// skipSpaces lets spaces sit around the sign: " + 1" skips the space, reads '+', skips
			// again, then reads 1.
			int offset = ((offsetText.Length > 0) ? NthExpressionParser.ParseInteger(offsetText, skipSpaces: true, allowSignOnly: false) : 0);
			if (offset == int.MinValue)
			{
				return null;
			}
			return new HUX(step, offset);
		}
		// With no 'n', the whole text is the offset, so "5" gives (0, 5).
		int value = NthExpressionParser.ParseInteger(text, skipSpaces: false, allowSignOnly: false);
		if (value == int.MinValue)
		{
			return null;
		}
		return new HUX(0, value);
	}

	/// <summary>
	/// Reads optional spaces, an optional sign, optional spaces, then digits that must pass MN.O
	/// and give a non-negative bu.h result. sign * number never equals int.MinValue, so that value
	/// is free to mark failure.
	/// </summary>
	private static int ParseInteger(string text, bool skipSpaces, bool allowSignOnly)
	{
		int position = 0;
		if (skipSpaces)
		{
			while (position < text.Length && text[position] == ' ')
			{
				position++;
			}
		}
		if (position >= text.Length)
		{
			return int.MinValue;
		}
		int sign = 1;
		switch (text[position])
		{
		case '+':
			position++;
			break;
		case '-':
			sign = -1;
			position++;
			break;
		}
		if (skipSpaces)
		{
			while (position < text.Length && text[position] == ' ')
			{
				position++;
			}
		}
		if (position >= text.Length)
		{
			if (allowSignOnly)
			{
				return sign;
			}
			return int.MinValue;
		}
		string digits = text.Substring(position);
		if (MN.O(digits))
		{
			int number = bu.h(digits);
			if (number >= 0)
			{
				return sign * number;
			}
		}
		return int.MinValue;
	}
}
