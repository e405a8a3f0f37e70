/*
 * Finds every case-insensitive match of a decoded pattern in text a and pulls a name and a value
 * out of each match between decoded delimiters. A value that contains one marker goes to
 * RegisterFont under that name. Any other value is read as a path, and its directory, once
 * resolved, goes to SetFontFile if it exists. Every delimiter, marker and pattern comes from
 * StringDecoder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

internal static class PathListLoader
{
	/// <summary>
	/// Read once when the type initializes, so later changes to the working directory are not seen
	/// here.
	/// </summary>
	private static readonly string CurrentDirectory = Environment.CurrentDirectory;

	internal static void LoadPaths(string a, string b, FontRegistry2 c)
	{
		string text = null;
		string[] array = FindMatches(a, StringDecoder.DecodeString(313132676));
		foreach (string input in array)
		{
			string text2 = ExtractName(input);
			text = text2;
			string text3 = ExtractBetween(input, StringDecoder.DecodeString(313132714), StringDecoder.DecodeString(312691327));
			if (text3.Contains(StringDecoder.DecodeString(313132705)))
			{
				text3 = ExtractBetween(text3, StringDecoder.DecodeString(313132705), StringDecoder.DecodeString(312678077));
				c.RegisterFont(text, text3);
				continue;
			}
			text3 = ExtractBetween(text3, StringDecoder.DecodeString(313132723), StringDecoder.DecodeString(312678077));
			string directoryName = Path.GetDirectoryName(text3);
			// A directory without the decoded marker is rebased after two decoded substrings are
			// removed from it. The base is the captured working directory when the directory is
			// empty, and otherwise the directory of path b.
			if (directoryName.IndexOf(StringDecoder.DecodeString(312691267)) < 0)
			{
				string text4 = CurrentDirectory;
				if (!string.IsNullOrEmpty(directoryName))
				{
					text4 = Path.GetDirectoryName(b);
				}
				if (text4 != null)
				{
					directoryName = Path.Combine(text4, directoryName.Replace(StringDecoder.DecodeString(312817377), string.Empty).Replace(StringDecoder.DecodeString(312678053), string.Empty));
				}
			}
			if (Directory.Exists(directoryName))
			{
				c.SetFontFile(directoryName);
			}
		}
	}

	private static string ExtractName(string a)
	{
		string text = ExtractBetween(a, StringDecoder.DecodeString(313132615), StringDecoder.DecodeString(312691327));
		string[] array = new string[2]
		{
			StringDecoder.DecodeString(312678077),
			StringDecoder.DecodeString(312688712)
		};
		if (text.Contains(array[0]))
		{
			text = ExtractBetween(text, array[0], array[0]);
		}
		if (text.Contains(array[1]))
		{
			text = ExtractBetween(text, array[1], array[1]);
		}
		return text.Trim();
	}

	private static string[] FindMatches(string a, string b)
	{
		List<string> list = new List<string>();
		MatchCollection matchCollection = Regex.Matches(a, b, RegexOptions.IgnoreCase);
		foreach (Match match in matchCollection)
		{
			if (string.IsNullOrEmpty(match.Value))
			{
				continue;
			}
			list.Add(match.Value);
		}
		return list.ToArray();
	}

	/// <summary>
	/// A missing start delimiter means starting at 0, and a missing end delimiter means running to
	/// the end. For example, a = "k=v;", b = "=", c = ";" gives "v", and "v;" without "=" also
	/// gives "v".
	/// </summary>
	private static string ExtractBetween(string a, string b, string c)
	{
		int num = a.IndexOf(b);
		num = ((num == -1) ? 0 : (num + b.Length));
		int num2 = a.IndexOf(c, num);
		if (num2 == -1)
		{
			num2 = a.Length;
		}
		int length = num2 - num;
		return a.Substring(num, length);
	}
}
