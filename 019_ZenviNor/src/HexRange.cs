/*
 * Parses a range of hex code points that must follow a two-character prefix, and tests single
 * characters against it. The range accepts three forms: "start-end", a single value, or a single
 * value with '?' wildcards.
 */
using System;

internal sealed class HexRange
{
	private int rangeStart;

	private int rangeEnd;

	public HexRange(string range)
	{
		if (range.StartsWith(ResourceStrings2.GetString(-923315439)) && range.Length > 2)
		{
			range = range.Substring(2);
			int separatorIndex = range.IndexOf('-');
			string startText;
			string endText;
			if (separatorIndex != -1)
			{
				startText = range.Substring(0, separatorIndex);
				endText = range.Substring(separatorIndex + 1);
			}
			else
			{
				startText = range;
				endText = range;
				if (range.IndexOf('?') != -1)
				{
					startText = startText.Replace('?', '0');
					// Wildcards widen a single value, so 4?? becomes the range 400 to 4FF.
					endText = endText.Replace('?', 'F');
				}
			}
			try
			{
				rangeStart = Convert.ToInt32(startText, 16);
				rangeEnd = Convert.ToInt32(endText, 16);
			}
			catch (Exception)
			{
				// Unparsable or unprefixed input stores -1 to -1, which matches no character.
				rangeStart = -1;
				rangeEnd = -1;
			}
		}
		else
		{
			rangeStart = -1;
			rangeEnd = -1;
		}
	}

	public bool Contains(string text)
	{
		// Any string that is not exactly one character is rejected, including an empty string.
		if (text.Length != 1)
		{
			return false;
		}
		return Contains(text[0]);
	}

	public bool Contains(int codePoint)
	{
		if (codePoint >= rangeStart && codePoint <= rangeEnd)
		{
			return true;
		}
		return false;
	}
}
