/*
 * Answers single-character tests for text classification: membership in a fixed set of brackets,
 * arrows, dashes and CJK punctuation, a match against one shared compiled pattern, an ASCII letter
 * range check, and equality with U+3002.
 */
using System.Linq;
using System.Text.RegularExpressions;

internal sealed class CharClassifier
{
	/// <summary>
	/// Compiled once for the class; IsSymbolMatch tests each character against it as a
	/// one-character string.
	/// </summary>
	private static Regex symbolPattern = new Regex(StringPool.Lookup(-188070557));

	internal static bool IsCjkPunctuation(char value)
	{
		switch (value)
		{
		case '(':
		case ')':
		case '<':
		case '>':
		case '[':
		case ']':
		case '{':
		case '}':
		case '‐':
		case '―':
		case '←':
		case '↑':
		case '→':
		case '↓':
		case '◦':
		case '。':
		case '《':
		case '》':
		case 'ー':
		case '（':
		case '）':
		case '～':
		case 'ｰ':
			return true;
		}
		return false;
	}

	internal static bool IsSymbolMatch(char value)
	{
		if (symbolPattern.IsMatch(value.ToString()))
		{
			return true;
		}
		return false;
	}

	internal static bool IsAsciiLetter(char value)
	{
		if ('A' <= value && value <= 'Z')
		{
			return true;
		}
		if ('a' <= value && value <= 'z')
		{
			return true;
		}
		return false;
	}

	internal static bool IsIdeographicFullStop(char value)
	{
		if (value == '\u3002')
		{
			return true;
		}
		return false;
	}
}
