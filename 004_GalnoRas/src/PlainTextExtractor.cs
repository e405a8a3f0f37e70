/*
 * Serializes a linked chain of path segments into plain text, one segment after another. A
 * segment's text is its path, its label, or 'path (label)', with a single trailing space of the
 * path moved after the parenthesis. Without a limit the texts are joined unchanged. With a limit
 * they are word-wrapped so that no output line exceeds the limit, breaking at spaces or line
 * breaks where possible. When the options are not visible, two line breaks end the result.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

internal sealed class PlainTextExtractor : UrlBuilderBase
{
	private readonly char[] breakChars = new char[3] { ' ', '\n', '\r' };

	protected override string Serialize(PathSegment segment, TextLayoutOptions options)
	{
		int? limit = options.GetLimit();
		if (!limit.HasValue)
		{
			return SerializeUnwrapped(segment, options);
		}
		limit = options.GetLimit();
		// A limit of 0 returns empty text and skips even the final line breaks.
		if (limit == 0 && limit.HasValue)
		{
			return string.Empty;
		}
		return SerializeWrapped(segment, options);
	}

	private static string SerializeUnwrapped(PathSegment segment, TextLayoutOptions options)
	{
		PathSegment current = segment;
		StringBuilder stringBuilder = new StringBuilder();
		while (current != null)
		{
			stringBuilder.Append(GetSegmentText(current));
			current = current.GetNext();
		}
		if (!options.GetVisible())
		{
			stringBuilder.AppendLine();
			stringBuilder.AppendLine();
		}
		return stringBuilder.ToString();
	}

	private static void TrimTrailingSpaces(StringBuilder builder)
	{
		// Removes spaces from the end one at a time until a different character or an empty
		// builder is reached.
		for (; builder.Length > 0 && builder[builder.Length - 1] == ' '; builder.Remove(builder.Length - 1, 1))
		{
		}
	}

	/// <summary>
	/// With no break index, it takes exactly length characters. Otherwise it takes text up to and
	/// including the break character: for 'ab cd' at position 0 with break 2, it returns 'ab ' and
	/// moves position to 3.
	/// </summary>
	private static string TakeChunk(string line, int breakIndex, int length, ref int position)
	{
		string text;
		if (breakIndex < 0)
		{
			text = line.Substring(position, length);
			position += length;
		}
		else
		{
			text = line.Substring(position, breakIndex - position + 1);
			position = breakIndex + 1;
		}
		return text;
	}

	private static string GetSegmentText(PathSegment segment)
	{
		string result;
		if (segment == null)
		{
			result = null;
		}
		else if (segment.HasLabel())
		{
			bool hasTrailingSpace = segment.GetPath() != null && segment.GetPath().EndsWith(" ", StringComparison.Ordinal);
			// For example, path 'a/b ' with label 'x' gives 'a/b (x) '. A null or empty path gives
			// the label alone.
			result = ((!string.IsNullOrEmpty(segment.GetPath())) ? string.Format(CultureInfo.CurrentCulture, "{0} ({1}){2}", GetPathWithoutTrailingSpace(segment, hasTrailingSpace), segment.GetLabel(), GetTrailingSpace(hasTrailingSpace)) : segment.GetLabel());
		}
		else
		{
			result = segment.GetPath();
		}
		return result;
	}

	private static string GetTrailingSpace(bool hasTrailingSpace)
	{
		if (hasTrailingSpace)
		{
			return " ";
		}
		return string.Empty;
	}

	private static string GetPathWithoutTrailingSpace(PathSegment segment, bool hasTrailingSpace)
	{
		if (!hasTrailingSpace)
		{
			return segment.GetPath();
		}
		return segment.GetPath().Substring(0, segment.GetPath().Length - 1);
	}

	private string SerializeWrapped(PathSegment segment, TextLayoutOptions options)
	{
		PathSegment current = segment;
		StringBuilder stringBuilder = new StringBuilder();
		// The column carries across segments, so the next segment continues on the same output
		// line.
		int column = 0;
		int limit = options.GetLimit().Value;
		while (current != null)
		{
			AppendWrapped(current, stringBuilder, limit, ref column);
			current = current.GetNext();
		}
		// Trailing spaces of the whole result are trimmed before the optional final line breaks.
		for (; stringBuilder.Length > 0 && stringBuilder[stringBuilder.Length - 1] == ' '; stringBuilder.Remove(stringBuilder.Length - 1, 1))
		{
		}
		if (!options.GetVisible())
		{
			stringBuilder.AppendLine();
			stringBuilder.AppendLine();
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// A length of 0 gives -1. If the rest of the line fits, the break is its last character.
	/// Otherwise it searches back from the window's end for a space, CR or LF. For example, 'hello
	/// world' at start 0 with length 8 finds the space at 5.
	/// </summary>
	private int FindBreakIndex(string line, int start, int length)
	{
		int result;
		if (length == 0)
		{
			result = -1;
		}
		else if (length == line.Length - start)
		{
			result = length + start - 1;
		}
		else
		{
			result = line.LastIndexOfAny(breakChars, start + length - 1, length);
		}
		return result;
	}

	private void AppendWrapped(PathSegment segment, StringBuilder builder, int limit, ref int column)
	{
		string text = GetSegmentText(segment);
		bool firstChunk = true;
		StringReader stringReader = new StringReader(text);
		try
		{
			string line = stringReader.ReadLine();
			while (line != null)
			{
				bool lineStart = true;
				int position = 0;
				while (position < line.Length)
				{
					// The room left on the current output line, capped by the characters left in
					// this input line.
					int length = Math.Min(limit - column, line.Length - position);
					int breakIndex = FindBreakIndex(line, position, length);
					// Starts a new output line when the current one already has text and either no
					// break fits or a new input line begins after the segment's first chunk. The
					// loop then retries this position with the full limit. At column 0 with no
					// break, the chunk is cut at exactly length characters.
					if (column > 0 && ((lineStart && !firstChunk) || breakIndex < 0))
					{
						TrimTrailingSpaces(builder);
						builder.AppendLine();
						column = 0;
					}
					else
					{
						string chunk = TakeChunk(line, breakIndex, length, ref position);
						// Continuation chunks drop leading whitespace, so the column counts only
						// the characters that are actually appended.
						chunk = (lineStart ? chunk : chunk.TrimStart(Array.Empty<char>()));
						column += chunk.Length;
						builder.Append(chunk);
						lineStart = false;
					}
					// This is cleared after the first pass, even one that only broke the line. So
					// only the segment's first input line may continue an existing output line.
					firstChunk = false;
				}
				line = stringReader.ReadLine();
			}
		}
		finally
		{
			if (stringReader != null)
			{
				stringReader.Dispose();
			}
		}
	}
}
