using System;

/// <summary>
/// Encapsulates the quotation marks.
/// </summary>
internal struct QuoteStyle : IEquatable<QuoteStyle>
{
	/// <summary>
	/// The default struct value has this field false, so default(QuoteStyle) equals SingleQuote.
	/// </summary>
	readonly bool useDoubleQuote;

	QuoteStyle(bool useDoubleQuote)
	{
		this.useDoubleQuote = useDoubleQuote;
	}

	/// <summary>
	/// The single quotation character.
	/// </summary>
	public static readonly QuoteStyle SingleQuote = new QuoteStyle(false);

	/// <summary>
	/// The double quotation character.
	/// </summary>
	public static readonly QuoteStyle DoubleQuote = new QuoteStyle(true);

	/// <summary>
	/// Gets the quote ASCII code.
	/// </summary>
	/// <returns>The character as an integer.</returns>
	public int GetCharCode()
	{
		// Returns 34 for the double quote and 39 for the single quote.
		return this.useDoubleQuote ? (int)'"' : (int)'\'';
	}

	/// <summary>
	/// Gets the quote character.
	/// </summary>
	/// <returns>The character.</returns>
	public char GetQuoteChar()
	{
		return this.useDoubleQuote ? '"' : '\'';
	}

	/// <summary>
	/// Gets the escaped form of the quote.
	/// </summary>
	/// <returns>The escaped quote.</returns>
	public string GetEscapedForm()
	{
		return this.useDoubleQuote ? StringTable.Lookup(678655846) : StringTable.Lookup(678655851);
	}

	/// <summary>
	/// Gets the alternative escaped form of the quote.
	/// </summary>
	/// <returns>The escaped quote.</returns>
	public string GetAltEscapedForm()
	{
		return this.useDoubleQuote ? StringTable.Lookup(678580769) : StringTable.Lookup(678655857);
	}

	/// <summary>
	/// Overrides the default <see cref="Object::ToString"/> method.
	/// </summary>
	/// <returns>A string specifying the quote.</returns>
	public override string ToString()
	{
		return this.useDoubleQuote ? StringTable.Lookup(678655826) : StringTable.Lookup(678655820);
	}

	/// <summary>
	/// Implements value equality.
	/// </summary>
	/// <param name="other">The other quote.</param>
	/// <returns>True if this quote is "equal" to the <paramref name="other"/> quote.</returns>
	public bool Equals(QuoteStyle other)
	{
		return this.useDoubleQuote == other.useDoubleQuote;
	}

	/// <summary>
	/// Overrides the default <see cref="Object::Equals"/> method.
	/// </summary>
	/// <param name="other">The other quote.</param>
	/// <returns>True if this quote is "equal" to the <paramref name="other"/> quote.</returns>
	public override bool Equals(object other)
	{
		// Null never equals a QuoteStyle, and neither does any object of another type.
		if (Validation.IsNull(other))
		{
			return false;
		}

		return other is QuoteStyle && this.Equals((QuoteStyle)other);
	}

	/// <summary>
	/// Overrides the default <see cref="Object::GetHashCode"/> method.
	/// </summary>
	/// <returns>A hash code.</returns>
	public override int GetHashCode()
	{
		return this.useDoubleQuote.GetHashCode();
	}

	/// <summary>
	/// Implements the operator ==.
	/// </summary>
	/// <param name="one">A quote.</param>
	/// <param name="two">Another quote to compare with <paramref name="one"/>. </param>
	/// <returns>True if <paramref name="one"/> is "equal" to <paramref name="two"/>.</returns>
	public static bool operator ==(QuoteStyle one, QuoteStyle two)
	{
		return one.Equals(two);
	}

	/// <summary>
	/// Implements the operator !=.
	/// </summary>
	/// <param name="one">A quote.</param>
	/// <param name="two">Another quote to compare with <paramref name="one"/>. </param>
	/// <returns>True if <paramref name="one"/> differs from <paramref name="two"/>.</returns>
	public static bool operator !=(QuoteStyle one, QuoteStyle two)
	{
		return !one.Equals(two);
	}

	/// <summary>
	/// Implements the explicit conversion.
	/// </summary>
	/// <param name="quote">A <see cref="QuoteStyle"/> object.</param>
	/// <returns>A quote character.</returns>
	public static explicit operator char(QuoteStyle quote)
	{
		return quote.GetQuoteChar();
	}

	/// <summary>
	/// Implements the explicit conversion.
	/// </summary>
	/// <param name="character">A character.</param>
	/// <returns>A <see cref="QuoteStyle"/> object.</returns>
	public static explicit operator QuoteStyle(char character)
	{
		// Only the two quote characters convert. Any other character throws
		// ArgumentOutOfRangeException carrying the character and its code.
		if (character == '\'')
		{
			return SingleQuote;
		}

		if (character == '"')
		{
			return DoubleQuote;
		}

		throw new ArgumentOutOfRangeException(StringTable.Lookup(678655648), character, String.Format(StringTable.Lookup(678655677), character, (int)character));
	}

	/// <summary>
	/// Validates the quote character.
	/// </summary>
	/// <param name="character">A character.</param>
	/// <returns>True if the character is a quote.</returns>
	public static bool IsQuoteChar(char character)
	{
		return character == '\'' || character == '"';
	}

	#region Utilities

	/// <summary>
	/// Removes surrounding quotes if any.
	/// </summary>
	/// <param name="literal">A string with or without quotes surrounding.</param>
	/// <returns>A string that does not have any more quotes surrounding it.</returns>
	internal static string StripQuotes(string literal)
	{
		// Null or empty input is returned as passed.
		if (TextFlow.IsNullOrEmpty(literal))
		{
			return literal;
		}

		// Quotes are removed only when both ends hold the same mark. "abc" or 'abc' becomes abc,
		// while a string opening with ' and closing with ", or a lone quote, is returned
		// unchanged. Inner quotes are never touched.
		if (literal.Length >= 2 &&
			((literal[0] == (char)DoubleQuote && literal[literal.Length - 1] == (char)DoubleQuote) ||
			(literal[0] == (char)SingleQuote && literal[literal.Length - 1] == (char)SingleQuote)))
		{
			return literal.Substring(1, literal.Length - 2);
		}

		// return the string as is
		return literal;
	}

	/// <summary>
	/// Surrounds the string with the quote.
	/// </summary>
	/// <param name="literal">A string without surrounding quotes.</param>
	/// <param name="quote">The quote to use.</param>
	/// <returns>The quoted string.</returns>
	internal static string Quote(string literal, QuoteStyle quote)
	{
		// Null or empty input throws, so an empty quoted string cannot come from here.
		if (String.IsNullOrEmpty(literal))
		{
			throw new ArgumentException(StringTable.Lookup(678655526), StringTable.Lookup(678655592));
		}

		// The literal is wrapped as is, and quotes inside it are not altered. Example: a b with
		// DoubleQuote gives "a b".
		return ((char)quote).ToString() + literal + ((char)quote).ToString();
	}
	#endregion
}
