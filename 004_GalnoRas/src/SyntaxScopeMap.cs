/*
 * Builds three dictionaries at type initialization, one each for javascript, c# and vb.net,
 * mapping integer keys 1 to 30 to scope name strings. The entries are identical except key 27,
 * which holds "&" followed by the language name. The fields are readonly, but the dictionaries
 * themselves stay mutable through IDictionary.
 */
using System.Collections.Generic;

internal static class SyntaxScopeMap
{
	public static readonly IDictionary<int, string> javascriptScopes = GetSharedLanguageDictionary("javascript");
	public static readonly IDictionary<int, string> csharpScopes     = GetSharedLanguageDictionary("c#");
	public static readonly IDictionary<int, string> vbNetScopes      = GetSharedLanguageDictionary("vb.net");

	private static IDictionary<int, string> GetSharedLanguageDictionary(string language)
	{
		// Each call creates a new instance, so the three fields never share a dictionary, and
		// several names repeat under different keys; for example, csharpScopes maps 27 to "&c#".
		var dictionary = new Dictionary<int, string>
		{
			{ 1, "Html Tag Delimiter" },
			{ 2, "HTML Element ScopeName" },
			{ 3, "HTML Attribute ScopeName" }, 
			{ 4, "HTML Operator" }, 
			{ 5, "HTML Attribute Value" }, 
			{ 6, "HTML Attribute ScopeName" }, 
			{ 7, "HTML Operator" }, 
			{ 8, "HTML Attribute Value" }, 
			{ 9, "HTML Attribute ScopeName" }, 
			{ 10, "HTML Operator" }, 
			{ 11, "HTML Attribute Value" }, 
			{ 12, "HTML Attribute ScopeName" }, 
			{ 13, "HTML Attribute ScopeName"},
			{ 14, "HTML Operator"},
			{ 15, "HTML Attribute Value"},
			{ 16, "HTML Attribute ScopeName"},
			{ 17, "HTML Operator"},
			{ 18, "HTML Attribute Value"},
			{ 19, "HTML Attribute ScopeName"},
			{ 20, "HTML Operator"},
			{ 21, "HTML Attribute Value"},
			{ 22, "HTML Attribute ScopeName" },
			{ 23, "HTML Operator" },
			{ 24, "HTML Attribute Value" }, 
			{ 25, "HTML Attribute ScopeName" }, 
			{ 26, "Html Tag Delimiter" },
			{ 27, string.Format("{0}{1}", "&", language) },
			{ 28, "Html Tag Delimiter" },
			{ 29, "HTML Element ScopeName" },
			{ 30, "Html Tag Delimiter" }
		};
		return dictionary;
	}
}
