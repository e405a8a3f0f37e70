/// <summary>
/// AppendFlag returns the configured limit, or one less when flag and reserveLast are both set; the
/// other methods measure against a fixed width of 11. For example, AppendString with
/// three-character text and a two-character value returns (11 - 3) / 2 = 4. AppendChars caps a
/// length at 11, and IsEmpty is always false.
/// </summary>
internal sealed class Measurer : ITextAppender
{
	private int limit;

	private bool reserveLast;

	internal Measurer(int limit, bool reserveLast)
	{
		this.limit = limit;
		this.reserveLast = reserveLast;
	}

	public int AppendFlag(string text, bool flag)
	{
		int result = limit;
		if (flag)
		{
			result = ((!reserveLast) ? limit : (limit - 1));
		}
		return result;
	}

	public int AppendChar(string text, char value)
	{
		int result = 11;
		if (string.IsNullOrEmpty(text))
		{
			result = 11;
		}
		else
		{
			result = 11 - text.Length;
		}
		return result;
	}

	public int AppendString(string text, string value)
	{
		int num = 11;
		if (string.IsNullOrEmpty(text))
		{
			num = 11;
		}
		else
		{
			num = 11 - text.Length;
		}
		return num / value.Length;
	}

	public bool AppendLine(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return true;
		}
		return text.Length > 11;
	}

	public int AppendChars(char[] chars)
	{
		if (chars.Length >= 11)
		{
			return 11;
		}
		return chars.Length;
	}

	public bool IsEmpty()
	{
		return false;
	}
}
