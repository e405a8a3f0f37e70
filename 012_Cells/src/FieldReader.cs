/*
 * Reads fields from a string one call at a time, split on a separator character; double quotes
 * group text and a backslash escapes the next character, quote marks are dropped, and each field
 * is trimmed.
 */
using System;
using System.Text;

internal sealed class FieldReader
{
	public FieldReader(string pattern, char replacement)
	{
		this.pattern = pattern;
		// Starting at -1 makes the first ReadField begin at index 0; afterwards index sits on the
		// separator that ended the last field, or at the end.
		this.index = -1;
		this.replacement = replacement;
	}

	public bool HasMore()
	{
		return this.index != this.pattern.Length;
	}

	public string ReadField()
	{
		if (this.index == this.pattern.Length)
		{
			return null;
		}
		int position = this.index + 1;
		bool inQuotes = false;
		bool escaped = false;
		this.buffer.Remove(0, this.buffer.Length);
		for (; position != this.pattern.Length; position++)
		{
			char c = this.pattern[position];
			if (c == '"')
			{
				if (!escaped)
				{
					inQuotes = !inQuotes;
				}
				else
				{
					this.buffer.Append(c);
					escaped = false;
				}
			}
			else if (escaped | inQuotes)
			{
				// Inside quotes or after a backslash, a '#' right after '=' and any '+' that is
				// not the separator are kept with a backslash in front.
				if (c == '#' && this.buffer.Length > 0 && this.buffer[this.buffer.Length - 1] == '=')
				{
					this.buffer.Append('\\');
				}
				else if (c == '+' && this.replacement != '+')
				{
					this.buffer.Append('\\');
				}
				this.buffer.Append(c);
				escaped = false;
			}
			else if (c == '\\')
			{
				escaped = true;
			}
			else
			{
				// With ',' as separator, the text a,"b,c" reads as a and then b,c; HasMore turns
				// false once a field runs to the string's end.
				if (c == this.replacement)
				{
					break;
				}
				this.buffer.Append(c);
			}
		}
		this.index = position;
		return this.buffer.ToString().Trim();
	}

	private string pattern;

	private int index;

	private StringBuilder buffer = new StringBuilder();

	private char replacement;
}
