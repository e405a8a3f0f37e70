/*
 * Finds every match of a stored pattern in the content and cuts a name and a target out of each
 * match, using pairs of stored marker strings. A target that contains one stored marker is
 * registered as a named entry. Any other target is reduced to its directory, which may be joined
 * to a base directory and is registered as the single path only if it exists on disk. A marker
 * that is not found as given is retried with its double quotes swapped for single quotes, or the
 * reverse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

internal static class ReferenceResolver2
{
	internal static void ParseReferences(string content, string basePath, FontRegistry2 registry)
	{
		foreach (string input in ReferenceResolver2.FindMatches(content, ResourceStrings2.GetString(-922979026)))
		{
			string value = ReferenceResolver2.ExtractBetween(input, ResourceStrings2.GetString(-922979068), ResourceStrings2.GetString(-923330412));
			string text = ReferenceResolver2.ExtractBetween(value, ResourceStrings2.GetString(-923309250), ResourceStrings2.GetString(-923309250)).Trim();
			string text2 = ReferenceResolver2.ExtractBetween(input, ResourceStrings2.GetString(-922979055), ResourceStrings2.GetString(-923309886));
			if (text2.IndexOf(ResourceStrings2.GetString(-922978586)) > -1)
			{
				text2 = ReferenceResolver2.ExtractBetween(text2, ResourceStrings2.GetString(-922978586), ResourceStrings2.GetString(-923309250));
				registry.AddEntry(text, text2);
			}
			else
			{
				text2 = ReferenceResolver2.ExtractBetween(text2, ResourceStrings2.GetString(-922978584), ResourceStrings2.GetString(-923309250));
				string directoryName = Path.GetDirectoryName(text2);
				// A directory lacking this stored substring has two other stored substrings
				// removed and is joined to the base directory.
				if (directoryName.IndexOf(ResourceStrings2.GetString(-923330392)) < 0)
				{
					string text3 = ReferenceResolver2.baseDirectory;
					// A non-empty basePath replaces the working directory with the directory of
					// that path.
					if (!string.IsNullOrEmpty(basePath))
					{
						text3 = Path.GetDirectoryName(basePath);
					}
					// Path.GetDirectoryName returns null for a root path, and in that case the
					// directory name is used unjoined.
					if (text3 != null)
					{
						directoryName = Path.Combine(text3, directoryName.Replace(ResourceStrings2.GetString(-922769884), string.Empty).Replace(ResourceStrings2.GetString(-923277056), string.Empty));
					}
				}
				if (Directory.Exists(directoryName))
				{
					registry.SetSinglePath(directoryName);
				}
			}
		}
	}

	private static string[] FindMatches(string input, string pattern)
	{
		List<string> list = new List<string>();
		foreach (Match match in Regex.Matches(input, pattern, RegexOptions.IgnoreCase))
		{
			// Empty matches, such as those a pattern that can match nothing produces, are dropped.
			if (!string.IsNullOrEmpty(match.Value))
			{
				list.Add(match.Value);
			}
		}
		return list.ToArray();
	}

	private static string ExtractBetween(string source, string start, string end)
	{
		int num = ReferenceResolver2.IndexOfQuoted(source, start, 0);
		// A missing start marker makes the cut begin at 0, and a missing end marker makes it run
		// to the end. For "a[b]c" with "[" and "]" the result is "b"; with no "[" present it is
		// "a[b".
		num = ((num == -1) ? 0 : (num + start.Length));
		int num2 = ReferenceResolver2.IndexOfQuoted(source, end, num);
		if (num2 == -1)
		{
			num2 = source.Length;
		}
		int length = num2 - num;
		return source.Substring(num, length);
	}

	private static int IndexOfQuoted(string source, string value, int startIndex = 0)
	{
		int num = source.IndexOf(value, startIndex);
		if (num == -1)
		{
			// The quote swap depends on which stored string the marker contains, and a second
			// search runs only after the first has failed.
			if (value.Contains(ResourceStrings2.GetString(-923309250)))
			{
				value = value.Replace('"', '\'');
			}
			else if (value.Contains(ResourceStrings2.GetString(-923333390)))
			{
				value = value.Replace('\'', '"');
			}
			num = source.IndexOf(value, startIndex);
		}
		return num;
	}

	/// <summary>
	/// Captured once when the type is first used, so later changes to the current directory do not
	/// affect it.
	/// </summary>
	private static string baseDirectory = Environment.CurrentDirectory;
}
