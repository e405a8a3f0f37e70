using System.Text;
using System.Globalization;
using System.Text.RegularExpressions;

/// <summary>
/// Represents token with its parse state.
/// </summary>
internal sealed class RouteSegment : ReferenceEntry
{
	private RegexParser.ParseState target;
	private string stringValue;

	/// <summary>
	/// Initializes a new instance of the <see cref="RouteSegment"/> class.
	/// </summary>
	/// <param name="code"></param>
	/// <param name="value"></param>
	public RouteSegment(int code, RegexParser.ParseState value)
		: base(code)
	{
		// The constructors copy the given state into a new ParseState, while WithTarget stores the
		// passed instance as it is.
		this.target = new RegexParser.ParseState(value);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="RouteSegment"/> class.
	/// </summary>
	/// <param name="code"></param>
	/// <param name="value"></param>
	/// <param name="startIndex"></param>
	/// <param name="length"></param>
	public RouteSegment(int code, RegexParser.ParseState value, int startIndex, int length)
		: base(code)
	{
		this.target = new RegexParser.ParseState(value);
		this.startIndex = startIndex;
		this.length = length;
	}

	private static readonly Regex UnicodeRegex = new Regex(@"\\U\+[0-9a-fA-F]*");
	/// <summary>
	/// Gets the string value.
	/// </summary>
	/// <returns></returns>
	public string GetUnescapedText()
	{
		// The unescaped text is computed once and cached; a null name leaves the cache empty, so
		// the method returns null and retries on every call.
		if (this.stringValue == null && GetName() != null)
		{
			string str = GetName();
			
			// Process unicode and non ansi escape sequences 
			if (str.IndexOf('\\') != -1)
				str = UnicodeRegex.Replace(str, MatchEvaluator);

			// Process other escape sequences
			if (str.IndexOf('\\') != -1)
				str = str.Replace("\\P", string.Empty);
			
			// Order matters: the "\U+" sequences are replaced before "\P" is stripped, and the
			// second backslash check sees the text after those replacements.
			this.stringValue = str;
		}

		return this.stringValue;
	}

	/// <summary>
	/// Sets the target.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <returns></returns>
	public RouteSegment WithTarget(RegexParser.ParseState value)
	{
		this.target = value;
		return this;
	}

	/// <summary>
	/// Gets the target.
	/// </summary>
	public RegexParser.ParseState GetTarget()
	{
		return this.target;
	}

	/// <summary>
	/// Gets the text of the item without its first character.
	/// </summary>
	/// <param name="item"></param>
	public static string GetBracketedContent(IDataTable item)
	{
		// Each of these helpers expects a ChainLink whose inner item is a RouteSegment; any other
		// type throws InvalidCastException.
		string value = ((RouteSegment)((ChainLink)item).GetInner()).GetUnescapedText();
		// For "(abc" this returns "abc"; an empty value makes Substring throw.
		return value.Substring(1, value.Length - 1);
	}

	/// <summary>
	/// Gets the key without its prefix and a leading quote.
	/// </summary>
	/// <param name="key"></param>
	public static string StripQuotedPrefix(string key)
	{
		// The key must have at least four characters; the first four are dropped, so "KEY:'x"
		// becomes "'x" and then "x".
		string id = key.Substring(4);
		if (id.Length > 0)
		{
			// Only a leading quote is removed; any closing quote stays in the result.
			if (id[0] == '\'' || id[0] == '"')
				id = id.Substring(1, id.Length - 1);
		}
		return id;
	}

	/// <summary>
	/// Gets the text of the item without its first character.
	/// </summary>
	public static string GetBracketedValue(IDataTable item)
	{
		string value = ((RouteSegment)((ChainLink)item).GetInner()).GetUnescapedText();
		return value.Substring(1, value.Length - 1);
	}

	/// <summary>
	/// Gets the text of the item without its first character.
	/// </summary>
	/// <param name="item"></param>
	public static string GetSkippedFirstCharacter(IDataTable item)
	{
		string value = ((RouteSegment)((ChainLink)item).GetInner()).GetUnescapedText();
		return value.Substring(1);
	}

	/// <summary>
	/// Gets the text of the item without its first character.
	/// </summary>
	/// <param name="item"></param>
	public static string GetSkippedFirstCharacterAlt(IDataTable item)
	{
		string value = ((RouteSegment)((ChainLink)item).GetInner()).GetUnescapedText();
		return value.Substring(1);
	}

	/// <summary>
	/// Gets the full text of the item.
	/// </summary>
	/// <param name="item"></param>
	public static string GetFullText(IDataTable item)
	{
		return ((RouteSegment)((ChainLink)item).GetInner()).GetUnescapedText();
	}

	/// <summary>
	/// Converts to string.
	/// </summary>
	/// <returns></returns>
	public override string ToString()
	{
		StringBuilder builder = new StringBuilder();
		// The output has the form "/target/" followed by the base text.
		builder.Append('/').Append(this.target).Append('/');
		builder.Append(base.ToString());
		return builder.ToString();
	}

	private static string MatchEvaluator(Match m)
	{
		// The match starts with "\U+", so Substring(3) leaves only the hex digits; a failed
		// parse yields an empty string, which deletes the whole escape.
		if (System.Int32.TryParse(m.Value.Substring(3), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int value))
		{
			// A parsed value above 0xFFFF is truncated by the cast to char.
			return new string((char)value, 1);
		}

		return string.Empty;
	}
}
