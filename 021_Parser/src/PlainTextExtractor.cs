/*
 * Turns a chain of TextRun objects, followed through GetNext, into plain text. Each run is
 * rendered by GetText, which puts the run's key after its text but before a trailing newline.
 * Without a limit the runs are simply joined, and a limit of 0 yields an empty string. Any other
 * limit word-wraps the output to that many characters per line; the current line length is carried
 * across runs, so a line can span several runs. Unless IsActive is true, the result ends with two
 * line breaks.
 */
using System;
using System.Globalization;
using System.Text;
using System.IO;
using System.Collections.Generic;

internal sealed class PlainTextExtractor : TextFormatterBase
{
    private readonly char[] delimiters = { ' ', '\t' };

    protected override string ExtractCore(TextRun line, ParserSettings2 options)
    {
        if (!options.GetLimit().HasValue)
            return GetText(line, options);
        if (options.GetLimit().Value == 0)
            return String.Empty;
        return WrapText(line, options);
    }

    static string GetText(TextRun line, ParserSettings2 options)
    {
        TextRun l = line;
        StringBuilder builder = new StringBuilder();

        for (; l != null; l = l.GetNext())
        {
            builder.Append(GetText(l));
        }

        if (!options.IsActive())
        {
            builder.AppendLine();
            builder.AppendLine();
        }
        return builder.ToString();
    }

    static void TrimLineEnd(StringBuilder builder)
    {
        while (builder.Length > 0 && builder[builder.Length - 1] == ' ')
        {
            builder.Remove(builder.Length - 1, 1);
        }
    }

    static string GetBeforeSpace(string text, int delimiter, int currentLineLength, ref int lineStart)
    {
        string result;
        // A negative delimiter means there is no break point, so exactly currentLineLength
        // characters are taken. Otherwise the text up to and including the delimiter is taken: for
        // "one two three" from 0 with delimiter 3, the result is "one " and lineStart becomes 4.
        if (delimiter < 0)
        {
            result = text.Substring(lineStart, currentLineLength);
            lineStart = lineStart + currentLineLength;
        }
        else
        {
            result = text.Substring(lineStart, delimiter - lineStart + 1);
            lineStart = delimiter + 1;
        }
        return result;
    }

    static string GetText(TextRun line)
    {
        if (line == null)
            return null;
        if (line.HasKey())
        {
            // The whole Environment.NewLine is removed when a paragraph end is detected, whatever
            // its length.
            bool isParagraphEnd = line.GetText() != null && line.GetText().EndsWith(Environment.NewLine, StringComparison.Ordinal);

            // Example: text "Total" followed by a newline, with key "[1]", gives "Total[1]"
            // followed by the newline; an empty text gives just the key.
            return string.IsNullOrEmpty(line.GetText()) ? line.GetKey() :
                string.Format(CultureInfo.CurrentCulture, "{0}{1}{2}", GetHead(line, isParagraphEnd), line.GetKey(), GetTail(isParagraphEnd));
        }
        return line.GetText();
    }

    static string GetTail(bool isParagraphEnd)
    {
        if (isParagraphEnd)
        {
            return Environment.NewLine;
        }

        return string.Empty;
    }

    private static string GetHead(TextRun line, bool isParagraphEnd)
    {
        if (isParagraphEnd)
        {
            return line.GetText().Substring(0, line.GetText().Length - Environment.NewLine.Length);
        }

        return line.GetText();
    }

    string WrapText(TextRun line, ParserSettings2 options)
    {
        StringBuilder builder;
        TextRun l = line;
        builder = new StringBuilder();
        int lineLength = 0;
        int wrapText = options.GetLimit().Value;

        for (; l != null; l = l.GetNext())
        {
            WrapLine(l, builder, wrapText, ref lineLength);
        }
        // Trailing spaces are removed only from the very end, before the closing line breaks are
        // added.
        while (builder.Length > 0 && builder[builder.Length - 1] == ' ')
        {
            builder.Remove(builder.Length - 1, 1);
        }

        if (!options.IsActive())
        {
            builder.AppendLine();
            builder.AppendLine();
        }
        return builder.ToString();
    }

    void WrapLine(TextRun line, System.Text.StringBuilder builder, int wrapText, ref int currentLineLength)
    {
        string textValue = default(string);
        string segment;
        StringReader reader;
        bool start;
        int length, position, index;
        bool lengthAccepted = true;
        // ReadLine strips line breaks. Each text line after the first in a run starts a new output
        // line, because the check below breaks when start is set and lengthAccepted is false.
        reader = new StringReader(GetText(line));
        try
        {
            textValue = reader.ReadLine();
            while (textValue != null)
            {
                start = true;
                length = 0;
                position = 0;
                index = -1;

                while (position < textValue.Length)
                {
                    // The window is whatever room is left on the output line, capped by the
                    // remaining text. Example with limit 10 and "one two three": "one two " is
                    // appended; the next 2-character window "th" has no break point, so a line
                    // break is emitted and "three" follows.
                    length = System.Math.Min(wrapText - currentLineLength, textValue.Length - position);
                    index = GetBreakerIndex(textValue, position, length);
                    bool res1 = currentLineLength > 0;
                    bool res2 = start && !lengthAccepted;
                    bool res3 = index < 0;
                    // A line break is written only if the line already holds text, so a word
                    // longer than the limit on an empty line is instead cut hard at the limit.
                    if ((res1) && (res2 || res3))
                    {
                        TrimLineEnd(builder);
                        builder.AppendLine();

                        currentLineLength = 0;
                    }
                    else
                    {
                        segment = GetBeforeSpace(textValue, index, length, ref position);
                        // TrimStart with an empty array removes leading whitespace, so only the
                        // first segment of a text line keeps its leading spaces.
                        segment = start ? segment : segment.TrimStart(Array.Empty<char>());

                        currentLineLength = currentLineLength + segment.Length;
                        builder.Append(segment);
                        start = false;
                    }
                    // Only the first pass of a WrapLine call may continue the line left by the
                    // previous run; every later text line of the run starts a new one.
                    lengthAccepted = false;
                }
                textValue = reader.ReadLine();
            }
        }
        finally
        {
            reader.Dispose();
        }
    }

    /// <summary>
    /// A window that reaches the end of the text returns its last index, so the rest fits whole.
    /// Otherwise LastIndexOfAny searches backward from the window's last character over the window,
    /// returning the last space or tab in it, or -1.
    /// </summary>
    int GetBreakerIndex(string text, int lineStart, int currentLineLength)
    {
        if (currentLineLength == 0)
            return -1;
        if (currentLineLength == text.Length - lineStart)
            return currentLineLength + lineStart - 1;
        return text.LastIndexOfAny(delimiters, lineStart + currentLineLength - 1, currentLineLength);
    }
}
