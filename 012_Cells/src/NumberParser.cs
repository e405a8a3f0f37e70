/*
 * Parses a number written as text into a double, while also building a format string that records
 * how it was written and a normalized digit string. GetProperty and ParseSpan reset the shared
 * builders and token, then call ParseCore. ParseCore strips sign, parenthesis and symbol prefixes,
 * trims suffix symbols, reads the integer, group, decimal and fraction parts, and passes exponents
 * to ParseExponent. Results are kept in the token and read back through GetState and GetName, and
 * each call overwrites the previous results.
 */
using System;
using System.Text;

internal sealed class NumberParser : INamedProperty
{
	/// <summary>
	/// Format built during the parse; its length after the prefix scan marks where the number part
	/// of the format begins.
	/// </summary>
	private StringBuilder formatBuilder = new StringBuilder(50);

	/// <summary>
	/// Normalized digits of the value, holding at most 15 significant digits, with '.', 'E' and a
	/// leading '-' added as parsing goes on.
	/// </summary>
	private StringBuilder valueBuilder = new StringBuilder(50);

	private DateTimeFormatParser dateParser;

	private esx settings;

	private ahl symbols;

	/// <summary>
	/// Holds the matched symbol, the alternate suffix text, the exponent flag, and the stored
	/// format and value; it is reset at the start of each parse.
	/// </summary>
	private NameToken token = new NameToken();

	internal NumberParser(esx settings, DateTimeFormatParser dateParser)
	{
		this.dateParser = dateParser;
		this.settings = settings;
		// Symbol matcher taken from the settings, or a gou built from the same settings and date
		// parser when avgz returns null.
		symbols = settings.avgz();
		if (symbols == null)
		{
			symbols = new gou(settings, dateParser);
		}
	}

	public object GetProperty(string text)
	{
		formatBuilder.Length = 0;
		valueBuilder.Length = 0;
		token.Reset();
		// Null or empty text returns null only after the reset, so the token keeps no data from an
		// earlier call.
		if (string.IsNullOrEmpty(text))
		{
			return null;
		}
		char[] chars = text.ToCharArray();
		return ParseCore(chars, 0, chars.Length);
	}

	public object ParseSpan(char[] chars, int start, int end)
	{
		formatBuilder.Length = 0;
		valueBuilder.Length = 0;
		token.Reset();
		// start and end are used as given, with end exclusive.
		if (chars == null || chars.Length < 1)
		{
			return null;
		}
		return ParseCore(chars, start, end);
	}

	private object ParseCore(char[] chars, int start, int end)
	{
		int symbolLength;
		bool negative = false;
		bool parenthesized = false;
		bool signSeen = false;
		// Prefix scan: stops at the first digit and allows one sign in total, where '(' counts as
		// a sign and needs settings.avha(); spaces and '(' are copied into the format.
		while (start < end)
		{
			char c = chars[start];
			if (c >= '0' && c <= '9')
			{
				break;
			}
			if (c == '-')
			{
				if (signSeen)
				{
					return null;
				}
				negative = true;
				signSeen = true;
				start++;
			}
			else if (c == '+')
			{
				if (signSeen)
				{
					return null;
				}
				signSeen = true;
				start++;
			}
			else if (c == ' ')
			{
				formatBuilder.Append(' ');
				start++;
			}
			else if (c == '(')
			{
				if (signSeen || !settings.avha())
				{
					return null;
				}
				parenthesized = true;
				signSeen = true;
				formatBuilder.Append('(');
				start++;
			}
			else
			{
				// Only one symbol may be matched, in the prefix or the suffix; any further unknown
				// character ends the prefix scan and is left for the number part.
				if (token.GetNameText() != null)
				{
					break;
				}
				symbolLength = symbols.suh(chars, start, false);
				if (symbolLength <= 0)
				{
					break;
				}
				// A symbol that reaches the end of the array leaves no digits, so the text is
				// rejected.
				if (start + symbolLength >= chars.Length)
				{
					return null;
				}
				token.SetNameText(new string(chars, start, symbolLength));
				formatBuilder.Append(chars, start, symbolLength);
				start += symbolLength;
			}
		}
		bool closed = false;
		int percentPos = -1;
		// Suffix scan from the right: trims spaces, accepts one ')' only after an opening '(',
		// then tries one suh symbol or else one sug symbol, whose end index is kept in percentPos.
		while (end > start)
		{
			char c = chars[end - 1];
			if (c == ' ')
			{
				end--;
			}
			else if (c == ')')
			{
				if (parenthesized && !closed)
				{
					end--;
					closed = true;
				}
				else
				{
					return null;
				}
			}
			else
			{
				if (percentPos > -1 || token.GetNameText() != null)
				{
					break;
				}
				symbolLength = symbols.suh(chars, end - 1, true);
				if (symbolLength > 0)
				{
					end -= symbolLength;
					// A suffix that reaches back to the prefix leaves no digits.
					if (end <= start)
					{
						return null;
					}
					token.SetNameText(new string(chars, end, symbolLength));
				}
				else
				{
					symbolLength = symbols.sug(chars, end - 1, true);
					if (symbolLength <= 0)
					{
						break;
					}
					percentPos = end;
					end -= symbolLength;
					if (end <= start)
					{
						return null;
					}
					token.SetAlternateText(new string(chars, end, symbolLength));
				}
			}
		}
		if (start >= end)
		{
			return null;
		}
		int prefixLength = formatBuilder.Length;
		// Every leading zero adds '0' to the format, except a lone zero that makes up the whole
		// number part.
		bool leadingZero = chars[start] == '0';
		if (leadingZero && ++start < end)
		{
			formatBuilder.Append('0');
			while (chars[start] == '0')
			{
				formatBuilder.Append('0');
				start++;
				if (start == end)
				{
					break;
				}
			}
		}
		double value = 0.0;
		bool percent = percentPos > -1;
		int significant = 0;
		if (start < end)
		{
			long mantissa = 0L;
			int scale = 0;
			int groupPos = -1;
			// Integer loop: the first 15 digits build the mantissa, and later digits only raise
			// scale and add '0' to the digit string, so 12345678901234567 becomes 123456789012345
			// times 10^2.
			while (true)
			{
				char c = chars[start];
				if (c >= '0' && c <= '9')
				{
					if (significant < 15)
					{
						valueBuilder.Append(c);
						mantissa = mantissa * 10L + (c - 48);
						significant++;
					}
					else
					{
						valueBuilder.Append('0');
						scale++;
					}
					// With a leading zero, digits outside a group also widen the zero-padded
					// format.
					if (leadingZero && groupPos < 0)
					{
						formatBuilder.Append('0');
					}
					if (++start >= end)
					{
						value = ((scale > 0) ? (mantissa * Math.Pow(10.0, scale)) : mantissa);
						break;
					}
					continue;
				}
				// A sug match at a digit position acts as the decimal separator: it closes any
				// open group, which must hold exactly three digits, and ends the integer loop.
				symbolLength = symbols.sug(chars, start);
				if (symbolLength > 0)
				{
					if (groupPos > -1)
					{
						if (start - groupPos != 4)
						{
							return null;
						}
						groupPos = -1;
					}
					start += symbolLength;
					if (significant < 15)
					{
						if (formatBuilder.Length > prefixLength)
						{
							formatBuilder.Append('.');
						}
						else if (prefixLength > 0 || end < chars.Length || start == end || (!leadingZero && significant < 1))
						{
							formatBuilder.Append(StringPool.Lookup(-187825559));
						}
					}
					// A sug suffix scales the integer part by 10^-2 here and marks the digit
					// string through ShiftPercentPoint; for example, integer 12 with fraction 5
					// gives 0.12 here and then 0.125 after the fraction step.
					if (percent)
					{
						ShiftPercentPoint();
						percent = false;
						if (scale == 2)
						{
							value = mantissa;
							break;
						}
						value = mantissa * Math.Pow(10.0, scale - 2);
						break;
					}
					if (significant < 1)
					{
						valueBuilder.Append(StringPool.Lookup(-187825552));
						break;
					}
					if (significant < 15)
					{
						value = mantissa;
						valueBuilder.Append('.');
						break;
					}
					if (scale > 0)
					{
						value = mantissa * Math.Pow(10.0, scale);
						break;
					}
					value = mantissa;
					break;
				}
				// When no significant digit has been read, only a leading zero may be followed by
				// a non-digit; otherwise suh is tried as a group separator.
				if (significant < 1)
				{
					if (!leadingZero)
					{
						return null;
					}
				}
				else
				{
					symbolLength = symbols.suh(chars, start);
					if (symbolLength > 0)
					{
						// The first group separator adds the group pattern to the format; each
						// later one must sit exactly four positions after the previous one, which
						// is three digits apart.
						if (groupPos < 0)
						{
							if (!leadingZero)
							{
								if (formatBuilder.Length < 1 || formatBuilder[formatBuilder.Length - 1] != '#')
								{
									formatBuilder.Append('#');
								}
							}
							formatBuilder.Append(leadingZero ? StringPool.Lookup(-187825588) : StringPool.Lookup(-187825541));
						}
						else if (start - groupPos == 4)
						{
							if (leadingZero)
							{
								formatBuilder.Append(StringPool.Lookup(-187825588));
							}
						}
						else
						{
							return null;
						}
						groupPos = start;
						start += symbolLength;
						if (start < end)
						{
							continue;
						}
						value = ((scale > 0) ? (mantissa * Math.Pow(10.0, scale)) : mantissa);
						break;
					}
				}
				if (groupPos > -1)
				{
					if (start - groupPos != 4)
					{
						return null;
					}
					groupPos = -1;
				}
				// An 'e' or 'E' passes the rest to ParseExponent, which flags the token on
				// success; an unflagged token rejects the text, and so does any other character.
				if ((c | 0x20) == 'e')
				{
					if (formatBuilder.Length == prefixLength)
					{
						formatBuilder.Append('#');
					}
					value = ParseExponent(chars, start, end, (scale > 0) ? (mantissa * Math.Pow(10.0, scale)) : mantissa, percent);
					if (!token.IsFlagged())
					{
						return null;
					}
					percent = false;
					start = end;
					break;
				}
				return null;
			}
			// Fewer than three digits after the last group separator rejects the text.
			if (groupPos > -1 && start - groupPos < 4)
			{
				return null;
			}
			if (start >= end)
			{
				if (!leadingZero && !token.IsFlagged() && significant < 1)
				{
					return null;
				}
			}
			else
			{
				// Fraction loop: scale counts fraction digits while fewer than 15 are significant,
				// and zeros before the first non-zero digit do not count as significant.
				mantissa = 0L;
				scale = 0;
				do
				{
					char c = chars[start];
					if (c < '0' || c > '9')
					{
						if (!leadingZero && scale < 1 && significant < 1 || (c | 0x20) != 'e')
						{
							return null;
						}
						if (formatBuilder.Length == prefixLength)
						{
							formatBuilder.Append(StringPool.Lookup(-187825559));
						}
						// The fraction is divided by 10^scale, or by 10^(scale+2) when the percent
						// scaling was already applied at the decimal separator.
						value += mantissa / Math.Pow(10.0, (!percent && percentPos > -1) ? (scale + 2) : scale);
						// The format gets scale copies of '0' if the digit before the 'e' was '0',
						// and of '#' otherwise.
						formatBuilder.Append((chars[start - 1] == '0') ? '0' : '#', scale);
						value = ParseExponent(chars, start, end, value, percent);
						if (!token.IsFlagged())
						{
							return null;
						}
						start = end;
						percent = false;
						break;
					}
					if (significant < 15)
					{
						valueBuilder.Append(c);
						if (mantissa > 0L)
						{
							mantissa = mantissa * 10L + (c - 48);
							significant++;
						}
						else
						{
							mantissa = c - 48;
							if (mantissa > 0L || significant > 0)
							{
								significant++;
							}
						}
						scale++;
					}
					start++;
				}
				while (start < end);
				// Without an exponent, the fraction is added here and its digits become '0' or '#'
				// placeholders by the same rule.
				if (!token.IsFlagged())
				{
					value += mantissa / Math.Pow(10.0, (!percent && percentPos > -1) ? (scale + 2) : scale);
					if (chars[start - 1] == '0')
					{
						if (formatBuilder.Length == prefixLength)
						{
							formatBuilder.Append(StringPool.Lookup(-187825559));
						}
						formatBuilder.Append('0', scale);
					}
					else if (formatBuilder.Length > 0)
					{
						if (formatBuilder.Length == prefixLength)
						{
							formatBuilder.Append(StringPool.Lookup(-187825559));
						}
						formatBuilder.Append('#', scale);
					}
				}
			}
		}
		// Suffix text trimmed earlier is copied into the format; with an exponent the sug symbol
		// itself is left out, and without a decimal separator any pending percent scaling divides
		// the value by 100 here.
		if (end < chars.Length)
		{
			if (formatBuilder.Length == prefixLength)
			{
				formatBuilder.Append('0');
			}
			start = end;
			end = chars.Length;
			if (percentPos > -1)
			{
				if (token.IsFlagged())
				{
					end = percentPos - token.GetAlternateText().Length;
				}
				else if (percent)
				{
					value /= 100.0;
					ShiftPercentPoint();
					percent = false;
				}
			}
			for (; start < end; start++)
			{
				formatBuilder.Append(chars[start]);
			}
			if (end < chars.Length && percentPos < chars.Length)
			{
				start = percentPos;
				end = chars.Length;
				for (; start < end; start++)
				{
					formatBuilder.Append(chars[start]);
				}
			}
		}
		if (formatBuilder.Length > 0)
		{
			if (formatBuilder.Length == prefixLength)
			{
				formatBuilder.Append('0');
			}
			token.abdr(formatBuilder.ToString());
			// A parenthesized number stores a two-section format: the builder minus two pooled
			// substrings, then ';' and the token's abds result.
			if (parenthesized)
			{
				formatBuilder.Replace(StringPool.Lookup(-187749581), string.Empty);
				formatBuilder.Replace(StringPool.Lookup(-187749573), string.Empty);
				formatBuilder.Append(';');
				formatBuilder.Append(token.abds());
				token.abdr(formatBuilder.ToString());
			}
		}
		// An all-zero number keeps no sign; otherwise '-' or parentheses negate both the value and
		// the digit string.
		if (leadingZero && significant < 1)
		{
			valueBuilder.Append('0');
		}
		else if (negative || parenthesized)
		{
			valueBuilder.Insert(0, '-');
			value = 0.0 - value;
		}
		token.SetDescription(valueBuilder.ToString());
		token.abdr((object)value);
		return value;
	}

	internal NameToken GetState()
	{
		return token;
	}

	/// <summary>
	/// Reads the exponent that follows chars[start] and returns the value scaled by it; only full
	/// success sets the token flag, and some failures also clear the format.
	/// </summary>
	private double ParseExponent(char[] chars, int start, int end, double value, bool percent)
	{
		start++;
		if (start == end)
		{
			return value;
		}
		formatBuilder.Append(StringPool.Lookup(-187825583));
		bool negative = false;
		bool zeroPadded;
		switch (chars[start])
		{
		default:
			zeroPadded = false;
			break;
		case '0':
			zeroPadded = true;
			break;
		case '+':
			if (++start == end)
			{
				formatBuilder.Length = 0;
				return value;
			}
			zeroPadded = chars[start] == '0';
			break;
		case '-':
			if (++start == end)
			{
				return value;
			}
			negative = true;
			zeroPadded = chars[start] == '0';
			break;
		}
		// The exponent limit is set at the first digit and depends on the sign, on whether the
		// value is zero, on percent or alternate text, and, for non-zero values, on the decimal
		// exponent of the digits.
		bool zeroValue;
		int limitBase;
		if (value == 0.0)
		{
			zeroValue = true;
			limitBase = (negative ? ((token.GetAlternateText() != null) ? 305 : 307) : ((token.GetAlternateText() != null) ? 311 : 309));
		}
		else
		{
			zeroValue = false;
			limitBase = (negative ? (percent ? 307 : 309) : (percent ? 309 : 307));
		}
		int exponent = 0;
		int limit = -1;
		int shift = 0;
		while (start < end)
		{
			if (chars[start] < '0' || chars[start] > '9')
			{
				formatBuilder.Length = 0;
				return value;
			}
			if (zeroPadded)
			{
				formatBuilder.Append('0');
			}
			exponent = exponent * 10 + (chars[start] - 0x30);
			if (limit < 0)
			{
				if (zeroValue)
				{
					limit = limitBase;
				}
				else
				{
					shift = GetDecimalExponent();
					limit = (negative ? (limitBase + shift) : (limitBase - shift));
				}
			}
			if (exponent > limit)
			{
				formatBuilder.Length = 0;
				return value;
			}
			start++;
		}
		token.SetFlagged(true);
		if (!zeroPadded)
		{
			formatBuilder.Append('0');
		}
		if (zeroValue)
		{
			valueBuilder.Append('0');
			return value;
		}
		if (negative)
		{
			exponent = -exponent;
		}
		if (percent)
		{
			exponent -= 2;
		}
		// For shift > 0 the digit string is rewritten with one digit before the point: '1234' has
		// shift 3, so 'e2' gives '1.234E5' and 1234 / 10^3 * 10^5 = 123400.
		if (shift > 0)
		{
			bool pointFound = false;
			for (int i = valueBuilder.Length - 1; i > 1; i--)
			{
				if (pointFound)
				{
					valueBuilder[i + 1] = valueBuilder[i];
				}
				else if (valueBuilder[i] == '.')
				{
					pointFound = true;
				}
			}
			if (pointFound)
			{
				valueBuilder[2] = valueBuilder[1];
				valueBuilder[1] = '.';
			}
			else
			{
				valueBuilder.Insert(1, '.');
			}
			exponent += shift;
			valueBuilder.Append('E');
			valueBuilder.Append(exponent);
			return value / Math.Pow(10.0, shift) * Math.Pow(10.0, exponent);
		}
		// For shift < 0 the leading zeros are dropped: '0.00123' has shift -3 and becomes '1.23',
		// with the exponent lowered by 3.
		if (shift < 0)
		{
			int index = 0;
			while (true)
			{
				char c = valueBuilder[index];
				if (c != '0' && c != '.')
				{
					break;
				}
				index++;
			}
			valueBuilder.Remove(0, index - 1);
			valueBuilder[0] = valueBuilder[1];
			valueBuilder[1] = '.';
			exponent += shift;
			valueBuilder.Append('E');
			valueBuilder.Append(exponent);
			return value / Math.Pow(10.0, shift) * Math.Pow(10.0, exponent);
		}
		valueBuilder.Append('E');
		valueBuilder.Append(exponent);
		return value * Math.Pow(10.0, exponent);
	}

	/// <summary>
	/// Returns the power of ten of the leading digit in valueBuilder: the count of digits before
	/// the point minus one, or, below one, a negative count from the first non-zero digit; for
	/// example, '123.4' gives 2 and '0.05' gives -2.
	/// </summary>
	private int GetDecimalExponent()
	{
		int index;
		int length = valueBuilder.Length;
		if (valueBuilder[0] != '0')
		{
			for (int i = 1; i < length; i++)
			{
				if (valueBuilder[i] == '.')
				{
					return i - 1;
				}
			}
			return length - 1;
		}
		if (valueBuilder[1] == '.')
		{
			index = 2;
		}
		else
		{
			bool leading = true;
			int first = 0;
			for (index = 1; index < length; index++)
			{
				if (leading)
				{
					if (valueBuilder[index] == '0')
					{
						continue;
					}
					if (valueBuilder[index] == '.')
					{
						break;
					}
					first = index;
					leading = false;
				}
				else if (valueBuilder[index] == '.')
				{
					return index - first - 1;
				}
			}
			if (!leading)
			{
				return index - first - 1;
			}
		}
		while (index < length && valueBuilder[index] == '0')
		{
			index++;
		}
		return 1 - index;
	}

	/// <summary>
	/// Moves the decimal point two places left in the digit string, so '12345' becomes '123.45';
	/// strings of zero to two characters get pooled prefixes instead.
	/// </summary>
	private void ShiftPercentPoint()
	{
		switch (valueBuilder.Length)
		{
		case 1:
			valueBuilder.Insert(0, StringPool.Lookup(-187825619));
			return;
		case 2:
			valueBuilder.Insert(0, StringPool.Lookup(-187825552));
			return;
		case 0:
			valueBuilder.Append(StringPool.Lookup(-187825576));
			return;
		}
		valueBuilder.Insert(valueBuilder.Length - 2, '.');
	}

	/// <summary>
	/// Returns token.abds(), the same accessor whose result ParseCore appends after ';' for
	/// parenthesized input.
	/// </summary>
	public string GetName()
	{
		return token.abds();
	}
}
