using System;
using System.Text;

internal sealed class FieldReader
{
	public FieldReader(string pattern, char replacement)
	{
		this.pattern = pattern;
		this.index = -1;
		this.replacement = replacement;
	}

	public bool HasMore()
	{
		return this.index != this.pattern.Length;
	}

	/// <summary>
	/// A double quote toggles quoting. A backslash escapes the next character and is dropped. The
	/// replacement character ends a field only outside quotes. With ',' the input "a,b," gives "a",
	/// "b", then "".
	/// </summary>
	public string ReadField()
	{
		if (this.index == this.pattern.Length)
		{
			return null;
		}
		int num = this.index + 1;
		bool flag = false;
		bool flag2 = false;
		this.buffer.Remove(0, this.buffer.Length);
		for (; num != this.pattern.Length; num++)
		{
			char c = this.pattern[num];
			if (c == '"')
			{
				if (!flag2)
				{
					flag = !flag;
				}
				else
				{
					this.buffer.Append(c);
					flag2 = false;
				}
			}
			else if (flag2 | flag)
			{
				if (c == '#' && this.buffer.Length > 0 && this.buffer[this.buffer.Length - 1] == '=')
				{
					this.buffer.Append('\\');
				}
				else if (c == '+' && this.replacement != '+')
				{
					this.buffer.Append('\\');
				}
				this.buffer.Append(c);
				flag2 = false;
			}
			else if (c == '\\')
			{
				flag2 = true;
			}
			else
			{
				if (c == this.replacement)
				{
					break;
				}
				this.buffer.Append(c);
			}
		}
		// index stays on the separator, so the next call starts just past it.
		this.index = num;
		return this.buffer.ToString().Trim();
	}

	private string pattern;

	private int index;

	private StringBuilder buffer = new StringBuilder();

	private char replacement;
}
