/*
 * Builds a Guid from text only when the text matches a pooled regular expression. Null, empty or
 * non-matching text returns false with Guid.Empty.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text.RegularExpressions;

internal static class GuidParser
{
	public static bool TryParseGuid(string text, out Guid guid)
	{
		guid = Guid.Empty;
		if (string.IsNullOrEmpty(text))
		{
			return false;
		}
		// A new Regex is built from the pooled pattern on every call.
		Regex regex = new Regex(StringPool.Lookup(-188227141));
		if (regex.Match(text).Success)
		{
			guid = new Guid(text);
			return true;
		}
		return false;
	}
} // class GuidParser
