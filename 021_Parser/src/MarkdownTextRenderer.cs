/*
 * Turns a linked list of text runs into one marked-up paragraph string. A prefix chosen from the
 * style label comes first. Each run is then escaped, wrapped in link brackets when it has a key,
 * and surrounded by its emphasis marker, with leading and trailing spaces kept outside the
 * markers. Escaping scans for SpecialChars and hands each hit to a chain of single-character
 * rules, several of which apply only at the start of the line. Two line breaks close the paragraph
 * unless the settings are active.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

internal sealed class MarkdownTextRenderer : TextFormatterBase
{
	private static readonly char[] AlwaysEscapedChars;

	private static readonly char[] SpecialChars;

	protected override string ExtractCore(TextRun runs, ParserSettings2 settings)
	{
		StringBuilder builder = new StringBuilder();
		string headingPrefix = GetHeadingPrefix(settings.GetLabel());
		if (!string.IsNullOrEmpty(headingPrefix))
		{
			builder.Append(headingPrefix);
		}
		for (TextRun run = runs; run != null; run = run.GetNext())
		{
			string marker = GetEmphasisMarker(run);
			// Only the first run counts as line start, and only when no prefix was written,
			// because the test is whether the builder is empty. The test runs before
			// AppendLinkStart, so a linked first run still counts.
			string text = EscapeText(run.GetText(), builder.Length == 0);
			AppendLinkStart(builder, run);
			if (string.IsNullOrEmpty(marker))
			{
				builder.Append(text);
			}
			else
			{
				// Spaces stay outside the markers: with marker M, "  bold " gives two spaces, M,
				// "bold", M, one space. An all-space run keeps only its spaces and gets no
				// markers.
				int start = CountLeadingSpaces(text);
				int end = GetContentEnd(text);
				if (start > 0)
				{
					builder.Append(' ', start);
				}
				if (end > start)
				{
					builder.Append(marker);
					builder.Append(text, start, end - start);
					builder.Append(marker);
					if (end < text.Length)
					{
						builder.Append(' ', text.Length - end);
					}
				}
			}
			AppendLinkEnd(builder, run);
		}
		AppendParagraphEnd(settings, builder);
		return builder.ToString();
	}

	private static int CountLeadingSpaces(string text)
	{
		int count = 0;
		while (count < text.Length && text[count] == ' ')
		{
			count++;
		}
		return count;
	}

	private static int GetContentEnd(string text)
	{
		int end = text.Length;
		while (end > 0 && text[end - 1] == ' ')
		{
			end--;
		}
		return end;
	}

	private static void AppendParagraphEnd(ParserSettings2 settings, StringBuilder builder)
	{
		if (!settings.IsActive())
		{
			builder.AppendLine();
			builder.AppendLine();
		}
	}

	private static void AppendLinkStart(StringBuilder builder, TextRun run)
	{
		if (run.HasKey())
		{
			builder.Append('[');
		}
	}

	private static void AppendLinkEnd(StringBuilder builder, TextRun run)
	{
		if (run.HasKey())
		{
			builder.Append(ResourceStrings.azv(844078970));
			builder.Append(run.GetKey());
			builder.Append(')');
		}
	}

	private static string GetHeadingPrefix(string style)
	{
		// A null style is treated as empty, and matching ignores case through invariant
		// upper-casing; an unmatched key gives no prefix.
		string key = (style ?? string.Empty).ToUpperInvariant();
		if (key == ResourceStrings.azv(844075157))
		{
			return ResourceStrings.azv(844073196);
		}
		if (key == ResourceStrings.azv(844075164))
		{
			return ResourceStrings.azv(844073111);
		}
		if (key == ResourceStrings.azv(844075143))
		{
			return ResourceStrings.azv(844073113);
		}
		if (key == ResourceStrings.azv(844075150))
		{
			return ResourceStrings.azv(844073090);
		}
		if (key == ResourceStrings.azv(844075185))
		{
			return ResourceStrings.azv(844073142);
		}
		if (key == ResourceStrings.azv(844075192))
		{
			return ResourceStrings.azv(844073125);
		}
		return string.Empty;
	}

	private static string GetEmphasisMarker(TextRun run)
	{
		// Both flags together are tested first so that the combined marker wins over the single
		// ones.
		if (run.GetFormat().cos() && run.GetFormat().cor())
		{
			return ResourceStrings.azv(844073131);
		}
		if (run.GetFormat().cos())
		{
			return ResourceStrings.azv(844094029);
		}
		if (run.GetFormat().cor())
		{
			return ResourceStrings.azv(844074845);
		}
		return string.Empty;
	}

	private static string EscapeText(string text, bool atLineStart)
	{
		StringBuilder result = new StringBuilder();
		int position = 0;
		// Position becomes -1 once no special character remains, which ends the loop. For "a*b" it
		// copies "a", escapes '*' at index 1, then copies "b".
		while (position >= 0 && position < text.Length)
		{
			int index = text.IndexOfAny(SpecialChars, position);
			if (index < 0)
			{
				result.Append(text, position, text.Length - position);
				position = -1;
			}
			else
			{
				result.Append(text, position, index - position);
				EscapeChar(text, atLineStart, result, index);
				position = index + 1;
			}
		}
		return result.ToString();
	}

	private static bool EscapeChar(string text, bool atLineStart, StringBuilder builder, int index)
	{
		// The rules are tried in order and short-circuit, so at most one of them writes the
		// character.
		bool handled = EscapeAlways(builder, text, index) || EscapeAsterisk(builder, text, index, atLineStart) || EscapeUnderscore(builder, text, index);
		bool listMarker = !handled && (EscapeListMarker(builder, text, index, atLineStart) || EscapeNumberDot(builder, text, index, atLineStart));
		return handled || listMarker;
	}

	private static bool EscapeAlways(StringBuilder builder, string text, int index)
	{
		if (Array.IndexOf(AlwaysEscapedChars, text[index]) > -1)
		{
			builder.Append('\\');
			builder.Append(text[index]);
			return true;
		}
		return false;
	}

	private static bool EscapeAsterisk(StringBuilder builder, string text, int index, bool atLineStart)
	{
		if (text[index] == '*')
		{
			bool followedBySpace = IsFollowedBySpace(text, index);
			// "a*b" becomes "a\*b", "a * b" stays as it is, and "* x" at line start is escaped.
			if (!followedBySpace || IsLineStart(text, index, atLineStart))
			{
				builder.Append('\\');
			}
			builder.Append(text[index]);
			return true;
		}
		return false;
	}

	private static bool EscapeUnderscore(StringBuilder builder, string text, int index)
	{
		if (text[index] == '_')
		{
			// An underscore at the end of the run counts as not followed by a space, so it is
			// escaped.
			if (!IsFollowedBySpace(text, index))
			{
				builder.Append('\\');
			}
			builder.Append(text[index]);
			return true;
		}
		return false;
	}

	private static bool EscapeListMarker(StringBuilder builder, string text, int index, bool atLineStart)
	{
		if (text[index] == '+' || text[index] == '-')
		{
			// "- x" at line start becomes "\- x"; "a - b" is left alone because non-blank text
			// comes before the dash.
			if (IsFollowedBySpace(text, index) && IsLineStart(text, index, atLineStart))
			{
				builder.Append('\\');
			}
			builder.Append(text[index]);
			return true;
		}
		return false;
	}

	private static bool EscapeNumberDot(StringBuilder builder, string text, int index, bool atLineStart)
	{
		if (text[index] == '.')
		{
			// The prefix is everything before the dot within this run. It is matched against a
			// resource pattern only when the run is at line start.
			string prefix = text.Substring(0, index);
			bool followedBySpace = IsFollowedBySpace(text, index);
			bool numbered = IsNumberedPrefix(prefix, atLineStart);
			if (followedBySpace && numbered)
			{
				builder.Append('\\');
			}
			builder.Append(text[index]);
			return true;
		}
		return false;
	}

	private static bool IsNumberedPrefix(string prefix, bool atLineStart)
	{
		if (!atLineStart)
		{
			return false;
		}
		return Regex.IsMatch(prefix, ResourceStrings.azv(844074820), RegexOptions.None, TimeSpan.FromHours(10d));
	}

	private static bool IsFollowedBySpace(string text, int index)
	{
		// The next run's first character is not seen, so a character that ends a run counts as not
		// followed by a space.
		if (index + 1 >= text.Length)
		{
			return false;
		}
		return text[index + 1] == ' ';
	}

	private static bool IsLineStart(string text, int index, bool atLineStart)
	{
		if (!atLineStart)
		{
			return false;
		}
		// Whitespace before the index still counts as line start, so in "  -" the dash is treated
		// as first.
		return text.Substring(0, index).Trim().Length == 0;
	}
}
