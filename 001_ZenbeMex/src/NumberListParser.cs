/*
 * Splits a text of numbers into float values and returns them as an array, or null when the text
 * is null or any token fails to parse. Parse walks the characters once, building a token and
 * flushing it through TryAddNumber, which parses it with ParseNumber and optionally converts
 * pixels to points. IsTokenFull lets callers cap the length of tokens by position, so digits
 * written together can still be split apart.
 */
using System.Text;
using ZenbeMex;
internal static class NumberListParser
{
	internal static float[] Parse(string text, bool convertPixels)
	{
		return Parse(text, null, convertPixels);
	}
	internal static float[] ParseArcArguments(string text)
	{
		// Positions 3 and 4 of each group of seven are capped at one character, so
		// "10,10,0,11,5,5" gives 10, 10, 0, 1, 1, 5, 5.
		return Parse(text, new int[]
		{
			0,
			0,
			0,
			1,
			1,
			0,
			0
		}, false);
	}
	internal static float[] Parse(string text, int[] maxLengths, bool convertPixels)
	{
		if (text == null)
		{
			return null;
		}
		char ch;
		StringBuilder token;
		int i;
		Tg numbers = new Tg();
		token = new StringBuilder(text.Length);
		int tokenIndex = 0;
		bool hasDot;
		bool afterExponent = false;
		hasDot = false;
		string chars = text;
		for (i = 0; i < chars.Length; i++)
		{
			ch = chars[i];
			bool hasToken = token.Length > 0;
			bool isExponent;
			// A sign starts a new number unless it follows an exponent, so "1-2" gives 1 and -2
			// while "1e-5" stays one token.
			bool isSign = (ch == '-' || ch == '+') & hasToken && !afterExponent;
			bool isSecondDot = ch == '.' & hasDot;
			// Checked before the flush, against the length of the token that the current character
			// would extend.
			bool isFull = IsTokenFull(maxLengths, tokenIndex, token.Length);
			if (hasToken)
			{
				if (MN.h(ch) || ch == ',' || isSign || isSecondDot || isFull)
				{
					if (!TryAddNumber(convertPixels, numbers, token))
					{
						return null;
					}
					token.Length = 0;
					tokenIndex++;
					hasDot = false;
				}
			}
			isExponent = (ch == 'e' || ch == 'E');
			if (MN.o(ch) || ch == '.' || ch == '-' || isExponent)
			{
				token.Append(ch);
				if (ch == '.')
				{
					hasDot = true;
				}
			}
			afterExponent = isExponent;
		}
		// The last token has no following separator, so it is flushed here.
		if (token.Length > 0 && !TryAddNumber(convertPixels, numbers, token))
		{
			return null;
		}
		return numbers.R();
	}
	private static bool TryAddNumber(bool convertPixels, Tg numbers, StringBuilder token)
	{
		float value = ParseNumber(token.ToString(), convertPixels);
		if (float.IsNaN(value))
		{
			return false;
		}
		numbers.I(value);
		return true;
	}
	private static float ParseNumber(string text, bool convertPixels)
	{
		double value = bu.m3(text);
		if (double.IsNaN(value))
		{
			return float.NaN;
		}
		if (convertPixels)
		{
			value = ConvertUtil.PixelToPoint(value);
		}
		return (float)value;
	}
	private static bool IsTokenFull(int[] maxLengths, int tokenIndex, int length)
	{
		if (maxLengths == null || maxLengths.Length == 0 || length == 0)
		{
			return false;
		}
		// The index wraps by modulo, so the pattern of caps repeats for every group of numbers; a
		// cap of 0 means no limit.
		int maxLength = maxLengths[tokenIndex % maxLengths.Length];
		return maxLength > 0 && length >= maxLength;
	}
}
