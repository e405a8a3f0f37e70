/// <summary>
/// Lookahead tests on up to three characters that decide whether an escape, a name or a number
/// starts at the current character; each returns true only for the patterns checked below.
/// </summary>
internal static class CharRules
{
	#region Methods
	internal static bool IsEscapedChar(char current, char next)
	{
		if (current != '\\')
		{
			return false;
		}
		// A backslash before a line break or U+FFFF is not an escape.
		if (CharClassifier.IsLineBreak(next) || next == '\uffff')
		{
			return false;
		}
		return true;
	}

	internal static bool IsNameContinuation(char current, char next, char afterNext)
	{
		if (current == '-')
		{
			// After a hyphen, the escape check moves one place right to next and afterNext.
			if (CharClassifier.IsNameStart(next) || next == '-' || CharRules.IsEscapedChar(next, afterNext))
			{
				return true;
			}
		}
		else
		{
			if (CharClassifier.IsNameStart(current))
			{
				return true;
			}
			if (CharRules.IsEscapedChar(current, next))
			{
				return true;
			}
		}
		return false;
	}

	internal static bool IsSignedNumber(char current, char next, char afterNext)
	{
		if (current == '+' || current == '-')
		{
			if (CharClassifier.IsDecimalDigit(next))
			{
				return true;
			}
			if (next == '.')
			{
				return CharClassifier.IsDecimalDigit(afterNext);
			}
			return false;
		}
		if (current == '.')
		{
			return CharClassifier.IsDecimalDigit(next);
		}
		// E.g. '+.5' and '.5' count as numbers, but '+.x', and '-' followed by a letter, do not.
		return CharClassifier.IsDecimalDigit(current);
	}
	#endregion
}
