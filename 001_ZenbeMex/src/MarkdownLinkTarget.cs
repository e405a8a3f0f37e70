/*
 * Represents an inline link-destination node and checks or parses the text between a link's
 * brackets: an optional destination, either wrapped in unescaped angle brackets or a
 * whitespace-free run with balanced parentheses, then an optional title in double quotes, single
 * quotes or parentheses. The static methods decide whether a span qualifies; the instance methods
 * rescan the node's own text to extract the raw destination, a normalised path and the title.
 * Content that ContentDecoder parses into SVG bytes bypasses the syntax rules on both paths.
 */
using System;

internal sealed class MarkdownLinkTarget : CompositeNode4
{
	public MarkdownLinkTarget()
	{
	}

	internal override bool VisitText(string text, int position)
	{
		return false;
	}

	/// <summary>
	/// Accepts every block offered, adding it as a child.
	/// </summary>
	internal override bool FindMatch(Block2 block)
	{
		AppendChild(block);
		return true;
	}

	internal override void AcceptVisitor(MarkdownWordWriter writer)
	{
	}

	internal static bool IsBalancedDestination(string text, int startIndex, int lastIndex)
	{
		int lt = MarkdownHelpers.FindUnescapedChar(text, '<', startIndex, lastIndex);
		int gt = lt == -1 ? -1 : MarkdownHelpers.FindUnescapedChar(text, '>', lt, lastIndex);
		int firstChar = MarkdownHelpers.FindFirstNonWhitespace(text, startIndex, lastIndex);

		// A bracketed destination counts only when both brackets exist and '<' is at or before the
		// first non-whitespace; for "<a b> 't'" the destination spans 0 to 4 and may contain
		// spaces.
		int startPos = lt > -1 && gt > -1 && lt <= firstChar ? lt : firstChar;
		// Blank input means no destination and no title, which is accepted.
		if (startPos == -1)
			return true;

		int endPos = lt > -1 && gt > -1 && lt <= firstChar ? gt : MarkdownHelpers.FindFirstWhitespace(text, startPos, lastIndex);
		if (endPos == -1)
			endPos = lastIndex;

		if (!IsValidDestination(text, startPos, endPos))
			return false;

		int titleIndex = MarkdownHelpers.FindFirstNonWhitespace(text, endPos + 1, lastIndex);
		// Rejects a non-whitespace character immediately after the destination when the whole
		// range contains no whitespace at all.
		if (titleIndex == endPos + 1 && MarkdownHelpers.FindFirstWhitespace(text, startIndex, lastIndex) < 0)
			return false;

		if (titleIndex == -1)
			return true;

		if (!IsValidTitle(text, titleIndex, lastIndex))
			return false;

		return true;
	}

	internal static bool IsBalancedBetween(Block3 textStart, Block3 textEnd)
	{
		return IsEmbeddedSvg(textStart.GetText().Substring(textStart.GetEndIndex() + 1, textEnd.GetStartIndex() - 1 - textStart.GetEndIndex()))
			|| IsBalancedDestination(textStart.GetText(), textStart.GetEndIndex() + 1, textEnd.GetStartIndex() - 1);
	}

	private static bool IsValidDestination(string text, int startPos, int endPos)
	{
		if (IsAngleBracketed(text, startPos, endPos))
		{
			// Inside the brackets spaces are allowed, but unescaped '<' or '>' and U+E00B are not.
			if (MarkdownHelpers.ContainsUnescaped(text, startPos + 1, endPos - 1, new char[] { '<', '>' }))
				return false;
			return text.IndexOf('\uE00B', startPos, endPos - startPos) == -1;
		}

		if (text.Length == 0)
			return false;

		// A leading '<' that did not form a bracketed destination is rejected rather than read as
		// a bare destination.
		if (text[startPos] == '<')
			return false;

		for (int i = startPos; i < endPos; i++)
		{
			char c = text[i];
			if (MarkdownHelpers.IsControlChar(c))
				return false;
			if (c == ' ')
				return false;
			if (c == '\uE00B')
				return false;
			if (c == '\uE00D' || c == '\uE00A')
				return false;
		}

		return MarkdownHelpers.IsBalancedDelimiters(text, startPos, endPos, '(', ')');
	}

	private static bool IsValidTitle(string text, int startPos, int lastIndex)
	{
		// Trailing whitespace is trimmed first; an empty remainder is accepted, a single character
		// rejected, and the closer must match the opener, with '(' pairing with ')', so 'x' passes
		// and "x' fails.
		while (lastIndex >= 0 && MarkdownHelpers.IsWhitespaceChar(text[lastIndex]))
			lastIndex--;

		int length = lastIndex - startPos + 1;
		if (length < 1)
			return true;
		if (length < 2)
			return false;

		char opener = text[startPos];
		if (!IsTitleOpener(opener))
			return false;

		// A backslash before the closer escapes it, leaving the title unterminated.
		if (text[lastIndex - 1] == '\\')
			return false;

		char closer = text[lastIndex];
		if (!IsTitleCloser(closer))
			return false;

		char expectedCloser = opener == '(' ? ')' : opener;
		if (closer != expectedCloser)
			return false;

		if (MarkdownHelpers.ContainsUnescaped(text, startPos + 1, lastIndex - 1, new char[] { opener, closer }))
			return false;

		return true;
	}

	private static bool IsAngleBracketed(string text, int startPos, int endPos)
	{
		// Needs at least two characters, and a '>' preceded by a backslash does not close.
		if (endPos - startPos + 1 < 2)
			return false;
		if (text[endPos - 1] == '\\')
			return false;
		return text[startPos] == '<' && text[endPos] == '>';
	}

	private static bool IsTitleOpener(char c)
	{
		return c == '"' || c == '\'' || c == '(';
	}

	private static bool IsTitleCloser(char c)
	{
		return c == '"' || c == '\'' || c == ')';
	}

	private static bool IsEmbeddedSvg(string text)
	{
		ContentDecoder decoder = ContentDecoder.TryParse(text);
		if (decoder != null)
		{
			byte[] data = decoder.GetData();
			if (data.Length != 0)
				return ImageCodecHelper.IsSvgBytes(data);
		}
		return false;
	}

	private string GetRawDestination()
	{
		string text = base.GetText();
		int lastIndex = text.Length - 1;

		if (IsEmbeddedSvg(text))
			return text.Replace(StringTable2.Lookup(-2076395707), StringTable2.Lookup(-2076248925));

		int lt = MarkdownHelpers.FindUnescapedChar(text, '<', 0, lastIndex);
		int gt = lt == -1 ? -1 : MarkdownHelpers.FindUnescapedChar(text, '>', lt, lastIndex);
		int firstChar = MarkdownHelpers.FindFirstNonWhitespace(text, 0, lastIndex);

		if (lt > -1 && gt > -1 && lt <= firstChar)
			return text.Substring(lt + 1, gt - lt - 1);

		int startPos = firstChar;
		if (startPos == -1)
			return string.Empty;

		// With no whitespace FindFirstWhitespace gives -1, so endPos is -2 and falls back to the
		// end of the text; for "  /a 't'" the start is 2, whitespace is at 4 and the result is /a.
		int endPos = MarkdownHelpers.FindFirstWhitespace(text, startPos, lastIndex) - 1;
		if (endPos < 0)
			endPos = lastIndex;

		if (IsAngleBracketed(text, startPos, endPos))
		{
			startPos++;
			endPos--;
		}

		return text.Substring(startPos, endPos - startPos + 1);
	}

	internal override BlockType GetLinkKind()
	{
		return BlockType.LinkDestination;
	}

	internal override BlockLevel GetDisplayMode()
	{
		return BlockLevel.Inline;
	}

	internal override string GetText()
	{
		// A destination holding an image child exposes no text.
		if (FindChild(BlockType.Image) == null)
			return base.GetText();
		return string.Empty;
	}

	internal string GetNormalizedDestination()
	{
		PathName path = new PathName(MarkdownHelpers.EscapeMarkdownChars(GetRawDestination()));
		return path.ToText(true);
	}

	internal string GetLinkTitle()
	{
		string text = base.GetText();
		if (IsEmbeddedSvg(text))
			return string.Empty;

		string destination = GetRawDestination();
		if (destination.Length == 0)
			return string.Empty;

		int destinationIndex = text.IndexOf(destination, StringComparison.Ordinal);
		if (destinationIndex < 0)
			return string.Empty;

		// Keeps the destination's last character as the first token, so the whitespace scan below
		// lands where the destination ends; for "/a 'T'" the rest is "a 'T'" and the title comes
		// out as T.
		text = text.Substring(destinationIndex + destination.Length - 1);
		int lastIndex = text.Length - 1;

		int destinationStart = MarkdownHelpers.FindFirstNonWhitespace(text, 0, lastIndex);
		if (destinationStart == -1)
			return string.Empty;

		int destinationEnd = MarkdownHelpers.FindFirstWhitespace(text, destinationStart, lastIndex) - 1;
		if (destinationEnd < 0)
			return string.Empty;

		int titleStart = MarkdownHelpers.FindFirstNonWhitespace(text, destinationEnd + 1, lastIndex);
		if (titleStart == -1)
			return string.Empty;

		while (MarkdownHelpers.IsWhitespaceChar(text[lastIndex]))
			lastIndex--;

		// Drops one character at each end, the title's delimiters, turns U+E00B into a vertical
		// tab and trims.
		return MarkdownHelpers.RestoreEscapedMarkers(text.Substring(titleStart + 1, lastIndex - titleStart - 1).Replace('\uE00B', '\u000B')).Trim();
	}
}
