internal static class CssCharacterChecks
{
	internal static bool IsValidEscape(char first, char second)
	{
		if (first != '\\')
		{
			return false;
		}
		if (CharClass.IsNewLineOrFormFeed(second) || second == '\uffff')
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Examples: "-a", "--" and "-\x" start a name. A lone "-" followed by a digit does not.
	/// </summary>
	internal static bool IsNameStart(char first, char second, char third)
	{
		if (first == '-')
		{
			if (!CharClass.IsNameStart(second) && second != '-')
			{
				return IsValidEscape(second, third);
			}
			return true;
		}
		if (CharClass.IsNameStart(first))
		{
			return true;
		}
		if (IsValidEscape(first, second))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Examples: "+5", "-.5", ".5" and "5" start a number. "+." and "." followed by a letter do
	/// not.
	/// </summary>
	internal static bool IsNumberStart(char first, char second, char third)
	{
		if (first == '+' || first == '-')
		{
			if (!CharClass.IsDigitChar(second))
			{
				if (second == '.')
				{
					return CharClass.IsDigitChar(third);
				}
				return false;
			}
			return true;
		}
		if (first == '.')
		{
			return CharClass.IsDigitChar(second);
		}
		return CharClass.IsDigitChar(first);
	}
}
