/*
 * A forward cursor over a string for hand-written parsing. Null text becomes empty and setting
 * text resets the position to 0; peeks past the end return Sentinel, and a seek that finds nothing
 * parks the cursor at the end instead of leaving it at -1.
 */
using System;

internal sealed class TextScanner
{
    /// <summary>
    /// Never assigned, so it is '\0'; a '\0' in the text peeks the same as the end, and IsEnd tells
    /// them apart.
    /// </summary>
    public static readonly char Sentinel;

    private int position;

    private string text;

    public TextScanner()
    {
        SetText(null);
    }

    public TextScanner(string text)
    {
        SetText(text);
    }

    public string Text()
    {
        return text;
    }

    public int Position()
    {
        return position;
    }

    public int Remaining()
    {
        return text.Length - position;
    }

    public bool IsEnd()
    {
        return position >= text.Length;
    }

    public void Reset()
    {
        position = 0;
    }

    public void SetText(string value)
    {
        text = ((value == null) ? string.Empty : value);
        position = 0;
    }

    public char Peek()
    {
        return PeekAt(0);
    }

    public char PeekAt(int offset)
    {
        int i = position + offset;
        if (i >= text.Length)
        {
            return Sentinel;
        }

        return text[i];
    }

    public string Substring(int start)
    {
        return Substring(start, text.Length);
    }

    public string Substring(int start, int end)
    {
        // end is exclusive: on "abcdefg", Substring(2, 5) returns "cde".
        return text.Substring(start, end - start);
    }

    public void Advance()
    {
        AdvanceBy(1);
    }

    public void AdvanceBy(int count)
    {
        // Clamped to the text length, so advancing at the end does nothing; position 8 of a
        // 10-char text plus 5 lands at 10.
        position = Math.Min(position + count, text.Length);
    }

    public void SeekTo(string value, bool ignoreCase)
    {
        StringComparison comparisonType = (ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
        // The search starts at the cursor, and a hit leaves the cursor on the match's first
        // character, not past it.
        position = text.IndexOf(value, position, comparisonType);
        if (position < 0)
        {
            position = text.Length;
        }
    }

    public void SeekTo(char value)
    {
        position = text.IndexOf(value, position);
        if (position < 0)
        {
            position = text.Length;
        }
    }

    public void SeekAny(char[] values)
    {
        position = text.IndexOfAny(values, position);
        if (position < 0)
        {
            position = text.Length;
        }
    }

    public void SkipAny(char[] values)
    {
        while (ContainsChar(Peek(), values))
        {
            Advance();
        }
    }

    public void SkipLine()
    {
        // Stops on the '\r' or '\n' without consuming it; IsEnd ends the loop at the end of text.
        for (char c = Peek(); c != '\r' && c != '\n' && !IsEnd(); c = Peek())
        {
            Advance();
        }
    }

    public void SkipWhitespace()
    {
        // This ends at the end of text because '\0' is not whitespace to char.IsWhiteSpace.
        while (char.IsWhiteSpace(Peek()))
        {
            Advance();
        }
    }

    protected bool ContainsChar(char value, char[] values)
    {
        foreach (char c in values)
        {
            if (value == c)
            {
                return true;
            }
        }

        return false;
    }
}
