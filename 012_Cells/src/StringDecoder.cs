/*
 * Thin wrappers over Environment values; the user name and variable lookups fall back instead of
 * throwing.
 */
using System;

internal sealed class StringDecoder
{
	internal static string GetUserName()
	{
		string text;
		try
		{
			text = Environment.UserName;
		}
		catch
		{
			// Any exception while reading the user name gives a pooled string instead.
			text = StringPool.Lookup(-187702942);
		}
		return text;
	}

	internal static string GetWorkingDirectory()
	{
		return Environment.CurrentDirectory;
	}

	internal static string GetEnvironmentValue(string varname)
	{
		string text;
		try
		{
			text = Environment.GetEnvironmentVariable(varname);
		}
		catch
		{
			text = null;
		}
		return text;
	}

	internal static string GetNewLine()
	{
		return Environment.NewLine;
	}
}
