/*
 * Wraps a non-empty string taken from ResourceStrings2. The constructor is private, so instances
 * come only from the six factory methods. Each factory looks up its fixed resource id on every
 * call and returns a new token. Null or empty text throws ArgumentNullException.
 */
using System;

namespace ZenviNor;

internal sealed class TextToken
{
	private readonly string value;

	private TextToken(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923408787));
		}
		value = text;
	}

	public override string ToString()
	{
		return value;
	}

	public static TextToken Default()
	{
		return new TextToken(ResourceStrings2.GetString(-923310910));
	}

	public static TextToken Alternate()
	{
		return new TextToken(ResourceStrings2.GetString(-923408782));
	}

	public static TextToken Primary()
	{
		return new TextToken(ResourceStrings2.GetString(-923408827));
	}

	public static TextToken Secondary()
	{
		return new TextToken(ResourceStrings2.GetString(-923408821));
	}

	public static TextToken Tertiary()
	{
		return new TextToken(ResourceStrings2.GetString(-923408815));
	}

	public static TextToken Fallback()
	{
		return new TextToken(ResourceStrings2.GetString(-923408864));
	}
}
