/*
 * Recognises a line of the form [keyword] argument as a link definition. The line is trimmed and
 * its space runs are collapsed, the bracketed keyword is upper-cased, and the text after it must
 * be a valid destination. The base ParseDelimiters calls ReadOpenDelimiter and ReadCloseDelimiter,
 * which record openIndex, contentStart and closeIndex for Matches and IsComplete to read. Reset
 * clears that state, and the block writes no output.
 */
using System;
using System.Globalization;

internal sealed class LinkDefinitionParser : Inline3
{
	private string keyword;

	private string argument;

	private int contentStart;

	private ItemList6 children;

	private int openIndex = -1;

	private int closeIndex = -1;

	internal override bool Matches(string text, int start)
	{
		string line = CollapseSpaces(text);
		if (!base.ParseDelimiters(line, start))
		{
			return false;
		}
		// An opening bracket without a closing one still matches, and the keyword and argument
		// stay unset.
		if (base.GetOpenDelimiter() != string.Empty && base.GetCloseDelimiter() == string.Empty)
		{
			return true;
		}
		if (base.GetCloseDelimiter() != string.Empty)
		{
			// For "[foo]: /url", closeIndex is 4, so the keyword is "FOO". The argument starts at
			// 6, skipping the bracket and one character, and is "/url" after trimming.
			SetKeyword(NormalizeLineBreaks(line.Substring(1, closeIndex - 1)).ToUpper(CultureInfo.InvariantCulture));
			if (BlockClassifier.ContainsAnyChar(GetKeyword(), 0, GetKeyword().Length - 1, new char[] { '[', ']' }))
			{
				return false;
			}
			int argumentStart = closeIndex + 2;
			if (argumentStart > line.Length)
			{
				return false;
			}
			SetArgument(line.Substring(argumentStart, line.Length - argumentStart).TrimStart());
			// If the first check fails, the argument is checked again with a fixed suffix
			// appended, over one more character.
			if (ItemList6.IsValidDestination(GetArgument().TrimStart(), 0, GetArgument().Length - 1) || ItemList6.IsValidDestination(GetArgument().TrimStart() + "\0ファイル　絵ヵ開", 0, GetArgument().Length))
			{
				return true;
			}
		}
		return false;
	}

	internal override bool Accept(BlockBase2 block)
	{
		return false;
	}

	internal override void Visit(HtmlWriter2 writer)
	{
	}

	protected override string ReadOpenDelimiter(string text, int start)
	{
		if (start + 1 > text.Length)
		{
			return string.Empty;
		}
		int num = text.IndexOf("[", start, 1, StringComparison.InvariantCulture);
		// IndexOf with a count of one finds the bracket only at start, so this accepts it only
		// when start is 0.
		if (num != 0)
		{
			return string.Empty;
		}
		openIndex = num;
		contentStart = start + 1;
		return "[";
	}

	protected override string ReadCloseDelimiter(string text, int start, int end)
	{
		if (openIndex < 0)
		{
			return string.Empty;
		}
		closeIndex = text.IndexOf("]", contentStart, StringComparison.InvariantCulture);
		// A bracket right at contentStart means the brackets are empty, which counts as no close.
		if (closeIndex <= contentStart)
		{
			closeIndex = -1;
		}
		if (closeIndex != -1)
		{
			return "]";
		}
		return string.Empty;
	}

	protected override string ReadTail(string text, int start)
	{
		return string.Empty;
	}

	internal void Reset()
	{
		ResetDelimiters();
		openIndex = -1;
		closeIndex = -1;
		contentStart = -1;
		SetKeyword(string.Empty);
		SetArgument(string.Empty);
	}

	internal bool IsComplete()
	{
		// Repeats the checks from Matches against the stored state, so it fails after Reset.
		return openIndex != -1 && contentStart > openIndex && closeIndex > contentStart && GetKeyword().Length > 0 && GetArgument().Length > 0 && ItemList6.IsValidDestination(GetArgument(), 0, GetArgument().Length - 1);
	}

	internal string GetKeyword()
	{
		return keyword;
	}

	private void SetKeyword(string value)
	{
		keyword = value;
	}

	internal string GetArgument()
	{
		return argument;
	}

	private void SetArgument(string value)
	{
		argument = value;
	}

	internal ItemList6 EnsureChildren()
	{
		if (children == null)
		{
			children = new ItemList6();
			children.Add(new TextItem(GetArgument()));
		}
		return children;
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override bool IsTerminal()
	{
		return true;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override BlockKind2 GetKind()
	{
		return BlockKind2.LinkDefinition;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override BlockPriority GetRole()
	{
		return BlockPriority.Low;
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override int GetLookahead()
	{
		return 1;
	}

	private static string NormalizeLineBreaks(string text)
	{
		while (text.Contains("\r") || text.Contains("\n"))
		{
			text = text.Replace('\r', ' ');
			text = text.Replace('\n', ' ');
		}
		return CollapseSpaces(text);
	}

	private static string CollapseSpaces(string text)
	{
		string result;
		// Each pass turns every pair of spaces into one U+3000 character, so four spaces become
		// two of them and three become one plus a space.
		for (result = text.Trim(); result.Contains("  "); result = result.Replace("  ", "\u3000"))
		{
		}
		return result;
	}
}
