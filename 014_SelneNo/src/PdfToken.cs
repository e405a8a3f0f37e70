/*
 * Tokenizes PDF-style syntax from a ByteStreamReader, one token per Read call: literal strings,
 * list and dictionary brackets, names, numbers, booleans and whitespace runs. Each token is
 * wrapped in a PdfToken holding a kind and a value. Read dispatches on the first character and
 * peeks to find where a token ends, leaving the delimiter for the next call. Malformed input
 * surfaces as ParseException, and other exceptions are wrapped in one.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
[Tag]
internal sealed class PdfToken
{
	private object tokenValue;

	private TokenKind tokenKind;

	public PdfToken(byte[] data)
	{
		SetKind(TokenKind.Binary);
		SetValue(data);
	}

	public PdfToken(TokenKind kind, object value)
	{
		SetKind(kind);
		SetValue(value);
	}

	/// <summary>
	/// Returns true for the Boolean, Null, Double and Integer kinds, and false for every other
	/// kind.
	/// </summary>
	public bool IsBoolean()
	{
		if (GetKind() != TokenKind.Boolean && GetKind() != TokenKind.Null && GetKind() != TokenKind.Double)
		{
			return GetKind() == TokenKind.Integer;
		}
		return true;
	}

	public object GetValue()
	{
		return tokenValue;
	}

	public void SetValue(object value)
	{
		tokenValue = value;
	}

	public TokenKind GetKind()
	{
		return tokenKind;
	}

	public void SetKind(TokenKind kind)
	{
		tokenKind = kind;
	}

	/// <summary>
	/// Reads the bytes after an opening '(' up to the closing ')'. Each byte is held back by one,
	/// so a backslash just before ')' can be dropped and the ')' kept as data; for example, a\)b)
	/// yields a)b. Input that ends before a closing ')' throws ParseException.
	/// </summary>
	public static byte[] ReadLiteralString(ByteStreamReader reader)
	{
		MemoryStream buffer = new MemoryStream(128);
		byte current = 0;
		byte pending = 0;
		bool hasPending = false;
		while (reader.HasMore())
		{
			current = reader.ReadByte();
			if (current == 41)
			{
				if (hasPending && pending == 92)
				{
					pending = 0;
					hasPending = false;
				}
				else
				{
					if (hasPending)
					{
						buffer.WriteByte(pending);
					}
					return buffer.ToArray();
				}
			}
			if (hasPending)
			{
				buffer.WriteByte(pending);
			}
			pending = current;
			hasPending = true;
		}
		throw new ParseException(StringDecoder.DecodeString(312898540));
	}

	public static PdfToken Read(ByteStreamReader reader)
	{
		PdfToken result = null;
		char peeked = '\0';
		StringBuilder keyBuilder = null;
		char second = '\0';
		// At end of input this returns null rather than throwing.
		if (!reader.HasMore())
		{
			return null;
		}
		char first = reader.ReadChar();
		try
		{
			switch (first)
			{
			case '(':
				result = new PdfToken(ReadLiteralString(reader));
				return result;
			case '[':
				result = new PdfToken(TokenKind.StartList, first);
				return result;
			case ']':
				result = new PdfToken(TokenKind.EndList, first);
				return result;
			}
			// Angle brackets must come doubled; a single '<' or '>' followed by anything else
			// throws.
			if (first == '<' || first == '>')
			{
				second = reader.ReadChar();
				if (second != first)
				{
					throw new ParseException(StringDecoder.DecodeString(312898449) + first + second.ToString(), reader);
				}
				if (first == '<')
				{
					result = new PdfToken(TokenKind.StartDict, StringDecoder.DecodeString(312946613));
				}
				else
				{
					result = new PdfToken(TokenKind.EndDict, StringDecoder.DecodeString(312946506));
				}
				return result;
			}
			if (first == '/')
			{
				keyBuilder = new StringBuilder(40);
				// A name ends at whitespace or a delimiter, which stays unread for the next call.
				// If input ends first, the name read so far is returned.
				while (reader.HasMore())
				{
					peeked = (char)reader.PeekByte();
					if (char.IsWhiteSpace(peeked) || peeked == '\n' || peeked == '[' || peeked == ']' || peeked == '<' || peeked == '>' || peeked == '/')
					{
						result = new PdfToken(TokenKind.MapKey, keyBuilder.ToString());
						return result;
					}
					keyBuilder.Append(reader.ReadChar());
				}
				result = new PdfToken(TokenKind.MapKey, keyBuilder.ToString());
				return result;
			}
			// A number ends at whitespace, ']', '>' or the end of the input.
			if (char.IsDigit(first) || first == '-' || first == '.')
			{
				StringBuilder numberBuilder = new StringBuilder(40);
				numberBuilder.Append(first);
				while (true)
				{
					char next = reader.HasMore() ? (char)reader.PeekByte() : ' ';
					if (char.IsWhiteSpace(next) || next == '\n' || next == ']' || next == '>')
					{
						string text = numberBuilder.ToString();
						// Text containing the decoded marker is parsed as a double with the
						// invariant culture. Otherwise it is parsed as an int, where a value
						// beyond int range throws and is wrapped into ParseException below.
						if (text.Contains(StringDecoder.DecodeString(312690100)))
						{
							if (text.ToLower().Contains(StringDecoder.DecodeString(312641241)) && text.EndsWith(StringDecoder.DecodeString(312477394)))
							{
								// When both checks match, the last two characters are dropped
								// before parsing.
								text = text.Substring(0, text.Length - 2);
							}
							result = new PdfToken(TokenKind.Double, double.Parse(text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, NumberFormatInfo.InvariantInfo));
							return result;
						}
						result = new PdfToken(TokenKind.Integer, int.Parse(text, NumberStyles.Integer, NumberFormatInfo.InvariantInfo));
						return result;
					}
					if (char.IsDigit(first) || first == '-' || first == '.')
					{
						numberBuilder.Append(reader.ReadChar());
						continue;
					}
					throw new ParseException(string.Concat(StringDecoder.DecodeString(312898484), numberBuilder.ToString(), next.ToString()), reader);
				}
			}
			// Reads three more characters and peeks at the next one. One four-character match
			// gives true. The other four-character match, followed by 'e' or 'E', consumes that
			// character and gives false. Anything else throws.
			if (first == 't' || first == 'T' || first == 'f' || first == 'F')
			{
				string word = first + reader.ReadChar().ToString() + reader.ReadChar().ToString() + reader.ReadChar().ToString();
				char following = (char)reader.PeekByte();
				if (word.Equals(StringDecoder.DecodeString(312676930), StringComparison.OrdinalIgnoreCase))
				{
					result = new PdfToken(TokenKind.Boolean, true);
					return result;
				}
				if (word.Equals(StringDecoder.DecodeString(312898403), StringComparison.OrdinalIgnoreCase) && (following == 'e' || following == 'E'))
				{
					reader.ReadChar();
					result = new PdfToken(TokenKind.Boolean, false);
					return result;
				}
				throw new ParseException(StringDecoder.DecodeString(312898422) + word + following, reader);
			}
			// A null character can start a whitespace run, but only whitespace characters extend
			// it.
			if (char.IsWhiteSpace(first) || first == '\n' || first == '\0')
			{
				StringBuilder whitespaceBuilder = new StringBuilder(40);
				whitespaceBuilder.Append(first);
				while (reader.HasMore())
				{
					char next = (char)reader.PeekByte();
					if (!char.IsWhiteSpace(next) && next != '\n')
					{
						break;
					}
					whitespaceBuilder.Append(reader.ReadChar());
				}
				result = new PdfToken(TokenKind.Whitespace, whitespaceBuilder.ToString());
				return result;
			}
			throw new ParseException(StringDecoder.DecodeString(312898449) + first, reader);
		}
		catch (ParseException)
		{
			throw;
		}
		catch (Exception innerException)
		{
			throw new ParseException(StringDecoder.DecodeString(312898325) + first, reader, innerException);
		}
	}

	/// <summary>
	/// Ints and doubles are formatted with the invariant culture, so the output does not vary by
	/// locale; other values use default string concatenation, where a null value adds nothing.
	/// </summary>
	public override string ToString()
	{
		if (GetValue() is int)
		{
			return StringDecoder.DecodeString(312689996) + GetKind().ToString() + StringDecoder.DecodeString(312898248) + ((int)GetValue()).ToString(NumberFormatInfo.InvariantInfo);
		}
		if (GetValue() is double)
		{
			return StringDecoder.DecodeString(312689996) + GetKind().ToString() + StringDecoder.DecodeString(312898248) + ((double)GetValue()).ToString(NumberFormatInfo.InvariantInfo);
		}
		return StringDecoder.DecodeString(312689996) + GetKind().ToString() + StringDecoder.DecodeString(312898248) + GetValue();
	}
}
