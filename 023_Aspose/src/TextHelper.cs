using System.Security;
using System;

internal static class TextHelper
{
	/// <summary>
	/// Escapes &amp;, &lt;, &gt;, quote and apostrophe. The flag is ignored.
	/// </summary>
	public static string EscapeXml(string s, bool flag)
	{
		return SecurityElement.Escape(s);
	}

	public static string StripPrefix(string s)
	{
		// Throws on null input.
		if (s.StartsWith("+_"))
		{
			// The text before the first colon is dropped, and the rest is joined with colons.
			// For example, "+_a:b:c" gives "b:c".
			var parts = s.Split(new[] { ':' });
			return string.Join(":", parts, 1, parts.Length - 1);
		}

		return s;
	}
}
