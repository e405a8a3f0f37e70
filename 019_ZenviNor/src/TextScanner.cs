/*
 * Walks through a fixed string with a cursor that only moves forward. TryMatch tests a regex at
 * the cursor without moving it, so a caller moves past a match with Skip or Read. Read returns and
 * consumes up to a given number of characters. SkipChars passes any run of characters from a set,
 * and Skip passes a fixed count. IsAtEnd, TryMatch and Read treat null or empty text as exhausted.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

internal sealed class TextScanner
{
	internal TextScanner(string input)
	{
		this.text = input;
		this.position = 0;
	}

	internal bool IsAtEnd()
	{
		if (string.IsNullOrEmpty(this.text))
		{
			return true;
		}
		return this.position == this.text.Length;
	}

	internal static bool IsEndOf(TextScanner scanner)
	{
		if (scanner == null)
		{
			return true;
		}
		return scanner.IsAtEnd();
	}

	internal bool TryMatch(Regex regex, out Match match)
	{
		match = null;
		if (string.IsNullOrEmpty(this.text))
		{
			return false;
		}
		if (regex == null)
		{
			return false;
		}
		match = regex.Match(this.text, this.position);
		if (!match.Success)
		{
			return false;
		}
		// Regex.Match searches onward from the cursor, so a later match is rejected. For "ab12" at
		// position 0, a digit pattern matches at index 2 and the method returns false, though
		// match still holds it.
		if (match.Index != this.position)
		{
			return false;
		}
		return true;
	}

	internal string Read(int count)
	{
		if (string.IsNullOrEmpty(this.text))
		{
			return string.Empty;
		}
		int num = count;
		// A count beyond the text is clamped. With length 5 and position 3, Read(10) returns 2
		// characters and leaves the cursor at 5.
		if (this.text.Length - this.position < count)
		{
			num = this.text.Length - this.position;
		}
		string result = this.text.Substring(this.position, num);
		this.position = this.position + num;
		return result;
	}

	internal void SkipChars(char[] chars)
	{
		this.position += this.CountLeading(this.text, this.position, new List<char>(chars));
	}

	internal void Skip(int count)
	{
		// Overshooting stops the cursor at the text length, which keeps IsAtEnd's equality test
		// true.
		if (this.text.Length - this.position < count)
		{
			this.position = this.text.Length;
			return;
		}
		this.position += count;
	}

	private int CountLeading(string value, int startIndex, List<char> anyOf)
	{
		if (string.IsNullOrEmpty(value) || anyOf == null || anyOf.Count == 0)
		{
			return 0;
		}
		if (startIndex < 0)
		{
			startIndex = 0;
		}
		if (startIndex >= value.Length)
		{
			return 0;
		}
		int i;
		for (i = startIndex; i < value.Length; i++)
		{
			if (!anyOf.Contains(value[i]))
			{
				break;
			}
		}
		// This is the length of the run of set characters at the start index. For "  x" from 0
		// with a space in the set it is 2.
		return i - startIndex;
	}

	private readonly string text;

	private int position;
}
