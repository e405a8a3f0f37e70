/*
 * Parses text into a Guid only when it matches a pattern, otherwise returning false with
 * Guid.Empty.
 */
using ZenbeMex;
using System;
using System.Text.RegularExpressions;

internal static class QCM
{
	public static bool d(string text, out Guid guid)
	{
		guid = Guid.Empty;
		if (string.IsNullOrEmpty(text))
		{
			return false;
		}
		Regex pattern = new Regex(YFP.O(-746267617));
		if (pattern.Match(text).Success)
		{
			guid = new Guid(text);
			return true;
		}
		return false;
	}
}
