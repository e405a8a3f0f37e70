using System.Security;

internal static class XmlHelper3
{
	/// <summary>
	/// Replaces characters in a string with the
	/// corresponding escape sequences.
	/// </summary>
	/// <param name="raw">
	/// The raw string to escape.
	/// </param>
	/// <param name="type">
	/// <c>true</c> if the raw string is an attribute value; otherwise <c>false</c>.
	/// </param>
	/// <returns>
	/// The escaped text.
	/// </returns>
	public static string EscapeXml(string raw, bool type)
	{
		// SecurityElement.Escape replaces the five XML special characters with entities and
		// returns null for null.
		return SecurityElement.Escape(raw);
	}

	/// <summary>
	/// 去掉字符串前缀
	/// </summary>
	/// <param name="uri">
	/// xmlns字符串
	/// </param>
	/// <returns>
	/// 去掉开始前缀的字符串
	/// </returns>
	public static string StripPrefix(string uri)
	{
		// With the prefix present, the parts after the first colon are joined with colons. A
		// matching value with three colon-separated parts yields the second and third joined by a
		// colon.
		if (uri.StartsWith(StringTable.GetString(1522764069)))
		{
			string[] strings = uri.Split(new char[]
			{
				':'
			});
			return string.Join(":", strings, 1, strings.Length - 1);
		}
		return uri;
	}
}
