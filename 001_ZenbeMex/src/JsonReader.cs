/*
 * Reads values one at a time from a JSON string with a forward-only cursor, with no parsing into a
 * tree and no lookup by key. `position` holds the index of the last character matched, and each
 * `Read` method searches forward from it, usually for the next colon, then parses the value after
 * it. On success the cursor moves past the value; on failure the method returns null,
 * `Int32.MinValue` or NaN. Calls must follow the order in which properties appear in the text.
 * `EscapeJson` and `UnescapeJson` are static and keep no state.
 */
using System;
using System.Collections.Generic;
using System.Text;
internal sealed class JsonReader
{
	private readonly string json;
	/// <summary>
	/// Index one before the opening quote of the last string `ReadString` returned; -1 until one is
	/// read.
	/// </summary>
	private int valueStart = -1;
	/// <summary>
	/// Starting at -1 makes the first search begin at index 0, because `FindNext` looks from
	/// `position + 1`.
	/// </summary>
	private int position = -1;
	internal JsonReader(string text)
	{
		json = text;
	}

	/// <summary>
	/// Quote, backslash, slash and five named control characters each map to a table string. Any
	/// other character below a space goes through a table format string with its numeric code, and
	/// everything else is copied.
	/// </summary>
	internal static string EscapeJson(string text)
	{
		var result = new StringBuilder(text.Length);
		foreach (char c in text)
		{
			switch (c)
			{
				case '"':
					result.Append(StringTable.Get(1247189054));
					continue;
				case '\\':
					result.Append(StringTable.Get(1247031642));
					continue;
				case '/':
					result.Append(StringTable.Get(1247167725));
					continue;
				case '\b':
					result.Append(StringTable.Get(1247189111));
					continue;
				case '\t':
					result.Append(StringTable.Get(1247189139));
					continue;
				case '\n':
					result.Append(StringTable.Get(1247189130));
					continue;
				case '\f':
					result.Append(StringTable.Get(1247189112));
					continue;
				case '\r':
					result.Append(StringTable.Get(1247189121));
					continue;
			}

			if (c < ' ')
			{
				result.Append(string.Format(StringTable.Get(1247167716), (int)c));
			}
			else
			{
				result.Append(c);
			}
		}

		return result.ToString();
	}

	/// <summary>
	/// After backslash-u, up to four hex digits are gathered. A fifth character, or the first
	/// non-hex one, ends the sequence. A code that fails validation is written back after a table
	/// string. Unknown escapes, such as backslash-quote, yield the character itself.
	/// </summary>
	internal static string UnescapeJson(string text)
	{
		var result = new StringBuilder(text.Length);
		char c;
		bool escaped = false;
		bool inUnicode = false;
		var hex = new StringBuilder(4);
		for (int i = 0; i < text.Length; i++)
		{
			c = text[i];
			if (inUnicode)
			{
				// The character that ends the sequence is not consumed here; control falls through
				// so it is then handled as ordinary input.
				if (!StringHelper.IsHexDigit(c) || hex.Length == 4)
				{
					var code = hex.ToString();
					if (StringHelper.IsValidHex(code))
					{
						char decoded = (char)Convert.ToInt32(code, 16);
						result.Append(decoded);
					}
					else
					{
						result.Append(StringTable.Get(1247167700));
						result.Append(code);
					}

					inUnicode = false;
					hex.Length = 0;
				}
				else
				{
					hex.Append(c);
					continue;
				}
			}

			if (c == '\\' && !escaped)
			{
				escaped = true;
				continue;
			}

			if (escaped)
			{
				switch (c)
				{
					case 'b':
						result.Append('\b');
						break;
					case 't':
						result.Append('\t');
						break;
					case 'n':
						result.Append('\n');
						break;
					case 'f':
						result.Append('\f');
						break;
					case 'r':
						result.Append('\r');
						break;
					case 'u':
						inUnicode = true;
						break;
					default:
						result.Append(c);
						break;
				}

				escaped = false;
			}
			else
			{
				result.Append(c);
			}
		}

		if (inUnicode)
		{
			var code = hex.ToString();
			if (StringHelper.IsValidHex(code))
			{
				char decoded = (char)Convert.ToInt32(code, 16);
				result.Append(decoded);
			}
			else
			{
				result.Append(StringTable.Get(1247167700));
				result.Append(code);
			}
		}

		// A lone backslash at the very end has nothing to escape, so it is kept as is.
		if (escaped)
		{
			result.Append('\\');
		}

		return result.ToString();
	}

	/// <summary>
	/// Because `FindNext` searches from `position + 1`, restoring `valueStart` lets the next
	/// `ReadString` find the same opening quote again.
	/// </summary>
	internal void ResetToValueStart()
	{
		position = valueStart;
	}

	/// <summary>
	/// Returns the raw text between the next two unescaped quotes, leaving escapes in place, and
	/// leaves the cursor on the closing quote. If no closing quote is found, the cursor stays on
	/// the opening one.
	/// </summary>
	internal string ReadString()
	{
		int start = FindNext('"');
		if (start == -1)
		{
			return null;
		}

		int end = FindNext('"');
		if (end == -1)
		{
			return null;
		}

		valueStart = start - 1;
		start++;
		return json.Substring(start, end - start);
	}

	/// <summary>
	/// Reads the string value after the next colon. If the value starts with a four-character table
	/// literal, that literal is consumed and null is returned. Any other non-string value restores
	/// the cursor and returns null.
	/// </summary>
	internal string ReadStringProperty()
	{
		int saved = position;
		int start = FindNext(':');
		if (start == -1)
		{
			return null;
		}

		// +1 to skip ':'
		start = StringHelper.SkipWhitespace(json, start + 1);
		if (start == -1)
		{
			position = saved;
			return null;
		}

		if (start + 4 < json.Length && json.Substring(start, 4) == StringTable.Get(1247030482))
		{
			position = start + 4;
			return null;
		}

		if (json[start] != '"')
		{
			position = saved;
			return null;
		}

		position = start;
		int end = FindNext('"');
		if (end == -1)
		{
			return null;
		}

		// Skip the opening quote.
		start++;
		return json.Substring(start, end - start);
	}

	/// <summary>
	/// Finds the array's closing bracket first, then reads strings until one lies past it. Position
	/// is then rewound to just after the last string inside, or to the '[' when there is none, so an
	/// empty array gives an empty list.
	/// </summary>
	internal List<string> ReadStringArray()
	{
		if (FindNext(':') == -1)
		{
			return null;
		}

		if (FindNext('[') == -1)
		{
			return null;
		}

		// `FindClosing` does not move the cursor, so the string reads below start right after the
		// `[`.
		int end = FindClosing('[', ']');
		if (end == -1)
		{
			return null;
		}

		int previous = position;
		List<string> values = new List<string>();
		for (string value = ReadString(); value != null; value = ReadString())
		{
			if (position > end)
			{
				position = previous;
				break;
			}

			previous = position;
			values.Add(value);
		}

		return values;
	}

	/// <summary>
	/// Returns the next object value's raw text with both braces and leaves the cursor on the
	/// closing brace. Failures after the colon put the cursor back where it was on entry.
	/// </summary>
	internal string ReadObject()
	{
		int start = position;
		int end = FindNext(':');
		if (end == -1)
		{
			return null;
		}

		// Skip ':'.
		end = StringHelper.SkipWhitespace(json, end + 1);
		if (end == -1)
		{
			position = start;
			return null;
		}

		if (json[end] != '{')
		{
			position = start;
			return null;
		}

		position = end;
		int close = MoveToClosing('{', '}');
		if (close == -1)
		{
			position = start;
			return null;
		}

		return json.Substring(end, close - end + 1);
	}

	/// <summary>
	/// Scans digits and sign characters after the colon and parses them. `Int32.MinValue` means no
	/// colon or no value was found, and `Int64.MinValue` is the parser's failure value. On a failed
	/// parse the cursor stays on the colon, so the next read searches for the following colon.
	/// </summary>
	internal long ReadLong()
	{
		int start = FindNext(':');
		if (start == -1)
		{
			return Int32.MinValue;
		}

		// Skip ':'.
		start = StringHelper.SkipWhitespace(json, start + 1);
		if (start == -1)
		{
			return Int32.MinValue;
		}

		int end = start;
		for (; StringHelper.IsDigit(json[end]) || json[end] == '-' || json[end] == '+'; end++)
		{
			;
		}

		long result = FormatHelper.TryParseLong(json.Substring(start, end - start));
		if (result != Int64.MinValue)
		{
			position = end;
		}

		return result;
	}

	internal int ReadInt()
	{
		// ReadLong's failure values, Int32.MinValue and Int64.MinValue, both give Int32.MinValue.
		long value = ReadLong();
		return value == Int64.MinValue ? Int32.MinValue : (int)value;
	}

	/// <summary>
	/// Follows the same pattern as `ReadLong`, with NaN as the failure value. The scan also accepts
	/// `.` and lowercase `e`, so `1.5e3` reaches the parser whole.
	/// </summary>
	internal double ReadDouble()
	{
		int start = FindNext(':');
		if (start == -1)
		{
			return Double.NaN;
		}

		// Skip ':'.
		start = StringHelper.SkipWhitespace(json, start + 1);
		if (start == -1)
		{
			return Double.NaN;
		}

		int end = start;
		for (; StringHelper.IsDigit(json[end]) || json[end] == '-' || json[end] == '+' || json[end] == '.' || json[end] == 'e'; end++)
		{
			;
		}

		double result = FormatHelper.ParseDoubleFlexible(json.Substring(start, end - start));
		if (!Double.IsNaN(result))
		{
			position = end;
		}

		return result;
	}

	/// <summary>
	/// Returns 1 or 0 when the letters after the colon match one of two table strings, ignoring
	/// case. Otherwise it returns `Int32.MinValue` and leaves the cursor on the colon.
	/// </summary>
	internal int ReadBoolean()
	{
		int start = FindNext(':');
		if (start == -1)
		{
			return Int32.MinValue;
		}

		// Skip ':'.
		start = StringHelper.SkipWhitespace(json, start + 1);
		if (start == -1)
		{
			return Int32.MinValue;
		}

		// Search for anything that looks like true or false.
		int end = start;
		for (; StringHelper.IsLetter(json[end]); end++)
		{
			;
		}

		string result = json.Substring(start, end - start);
		if (result.Equals(StringTable.Get(1247031850), StringComparison.OrdinalIgnoreCase))
		{
			position = end;
			return 1;
		}

		if (result.Equals(StringTable.Get(1247031870), StringComparison.OrdinalIgnoreCase))
		{
			position = end;
			return 0;
		}

		return Int32.MinValue;
	}

	/// <summary>
	/// Search for a non backslashed character.
	/// </summary>
	private int FindNext(char ch)
	{
		// The cursor moves only on a hit, so a failed search leaves it where it was.
		int index = IndexOfUnescaped(ch, position + 1);
		if (index >= 0)
		{
			position = index;
		}

		return index;
	}

	private int MoveToClosing(char open, char close)
	{
		int index = FindClosing(open, close);
		if (index != -1)
		{
			position = index;
		}

		return index;
	}

	/// <summary>
	/// Finds the closing character that matches the next opening one.
	/// </summary>
	private int FindClosing(char open, char close)
	{
		// When the cursor is already on the opening character, the search starts there and uses
		// it.
		int from = position;
		if (from == -1)
		{
			from = 0;
		}

		int start = IndexOfUnescaped(open, from);
		if (start == -1)
		{
			return -1;
		}

		int end = IndexOfUnescaped(close, start + 1);
		if (end == -1)
		{
			return -1;
		}

		// Each opening character met before the current closing one adds a level to close.
		int depth = 1;
		// Example: for `[a,[b],c]` with `[` at 0, the first `]` is at 5. The inner `[` at 3 raises
		// depth to 2 and that `]` lowers it to 1. The next `]` at 8 brings depth to 0, so 8 is
		// returned.
		int next = IndexOfUnescaped(open, start + 1);
		while (true)
		{
			for (; next != -1 && next < end; next = IndexOfUnescaped(open, next + 1))
			{
				depth++;
			}

			depth--;
			if (depth == 0)
			{
				return end;
			}

			end = IndexOfUnescaped(close, end + 1);
			// Closing character was not found.
			if (end == -1)
			{
				return -1;
			}
		}
	}

	private int IndexOfUnescaped(char ch, int startIndex)
	{
		// A character counts as escaped when an odd number of backslashes directly precede it.
		// Index 0 is never treated as escaped.
		int index = json.IndexOf(ch, startIndex);
		for (; index > 0 && IsEscaped(index); index = json.IndexOf(ch, index + 1))
		{
			;
		}

		return index;
	}

	/// <summary>
	/// Two backslashes before a character escape each other, so the character counts as unescaped;
	/// three leave it escaped.
	/// </summary>
	private bool IsEscaped(int index)
	{
		int count = 0;
		for (int i = index - 1; i >= 0 && json[i] == '\\'; i--)
		{
			count++;
		}

		return count % 2 == 1;
	}
}
