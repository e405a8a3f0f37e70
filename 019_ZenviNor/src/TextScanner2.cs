using System;

/// <summary>
/// Cursor over a text held as a string; the position stays between 0 and the text length, and reads
/// past the end yield EndCharacter instead of throwing.
/// </summary>
internal sealed class TextScanner2
{
    /// <summary>
    /// The character returned when the cursor is past the end of the text.
    /// </summary>
    public static readonly char EndCharacter;
    private int position;
    private string text;

    /// <summary>
    /// Initializes a new instance of the <see cref="TextScanner2" /> class.
    /// </summary>
    public TextScanner2() 
        : this(null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TextScanner2" /> class.
    /// </summary>
    /// <param name="value">A source text.</param>
    public TextScanner2(string value)
    {
        // A null source is stored as an empty string, so every member may use the text without a
        // null check.
        SetText(value);
    }

    /// <summary>
    /// Gets the text data.
    /// </summary>
    /// <returns>A text data.</returns>
    public string GetText()
    {
        return this.text;
    }

    /// <summary>
    /// Gets the cursor position.
    /// </summary>
    /// <returns>
    /// A position.
    /// </returns>
    public int GetPosition()
    {
        return this.position;
    }

    /// <summary>
    /// Gets the length of the peeked string value.
    /// </summary>
    /// <returns>The length.</returns>
    public int Remaining()
    {
        // Never negative, since every cursor move is capped at the text length.
        return this.text.Length - this.position;
    }

    /// <summary>
    /// Determines whether the cursor is at the end.
    /// </summary>
    /// <returns>
    ///   <c>true</c> if it is end of a string value; otherwise, <c>false</c>.
    /// </returns>
    public bool IsAtEnd()
    {
        return this.position >= this.text.Length;
    }

    /// <summary>
    /// Resets cursor of this instance.
    /// </summary>
    public void Reset()
    {
        this.position = 0;
    }

    /// <summary>
    /// Sets the text data.
    /// </summary>
    /// <param name="value">The source.</param>
    public void SetText(string value)
    {
        this.text = value ?? string.Empty;
        this.position = 0;
    }

    /// <summary>
    /// Gets the character under current cursor position.
    /// </summary>
    /// <returns>The character.</returns>
    public char Peek()
    {
        return this.PeekAt(0);
    }

    /// <summary>
    /// Gets the character by the specified positions.
    /// </summary>
    /// <param name="point">The position.</param>
    /// <returns>The character is gave.</returns>
    public char PeekAt(int point)
    {
        // Only the upper bound is checked; a negative point that lands before the start throws
        // from the string indexer.
        int num = this.position + point;
        if (num < this.text.Length)
        {
            return this.text[num];
        }

        return EndCharacter;
    }

    /// <summary>
    /// Gets the string by the specified positions.
    /// </summary>
    /// <param name="point">The position.</param>
    /// <returns>The string is gave.</returns>
    public string ReadFrom(int point)
    {
        // Returns the tail from point to the end, for example "ABCDE" read from 2 gives "CDE".
        return this.Slice(point, this.text.Length);
    }

    /// <summary>
    /// Gets the string between the specified positions.
    /// </summary>
    /// <param name="point">The position.</param>
    /// <param name="skip">The position.</param>
    /// <returns>The string is gave.</returns>
    public string Slice(int point, int skip)
    {
        string text = this.text;
        int num = point;
        // The second argument is an end index, not a length: Slice(1, 4) on "ABCDE" gives "BCD";
        // an end before the start throws.
        int length = skip - point;
        return text.Substring(num, length);
    }

    /// <summary>
    /// Moves the cursor to next(one) character.
    /// </summary>
    public void Advance()
    {
        this.AdvanceBy(1);
    }

    /// <summary>
    /// Moves the cursor to next characters.
    /// </summary>
    /// <param name="point">The length to scan.</param>
    public void AdvanceBy(int point)
    {
        // Capped at the length so the cursor never runs past the end; a negative step is not
        // guarded.
        this.position = System.Math.Min(this.position + point, this.text.Length);
    }

    /// <summary>
    /// Scans to next string position.
    /// </summary>
    /// <param name="value">The string value.</param>
    /// <param name="ignoreCase">A flag that ignores case.</param>
    public void SeekString(string value, bool ignoreCase)
    {
        this.position = this.text.IndexOf(value, this.position, ignoreCase ? System.StringComparison.OrdinalIgnoreCase : System.StringComparison.Ordinal);
        // When nothing is found the cursor goes to the end, not to -1, so IsAtEnd becomes true.
        if (this.position < 0)
        {
            this.position = this.text.Length;
        }
    }

    /// <summary>
    /// Scans to next character position.
    /// </summary>
    /// <param name="value">The char value.</param>
    public void SeekChar(char value)
    {
        this.position = this.text.IndexOf(value, this.position);
        if (this.position < 0)
        {
            this.position = this.text.Length;
        }
    }

    /// <summary>
    /// Scans to next character from any of the specified characters position.
    /// </summary>
    /// <param name="chars">A character array that contains one or more characters to seek.</param>
    public void SeekAnyChar(char[] chars)
    {
        this.position = this.text.IndexOfAny(chars, this.position);
        if (this.position < 0)
        {
            this.position = this.text.Length;
        }
    }

    /// <summary>
    /// Skips the characters at the cursor that are in the specified set.
    /// </summary>
    /// <param name="chars">An array of Unicode characters separate to scan.</param>
    public void SkipChars(char[] chars)
    {
        // Ends at the text end because EndCharacter is only skipped when the set holds '\0'.
        while (this.ContainsChar(this.Peek(), chars))
        {
            this.Advance();
        }
    }

    /// <summary>
    /// Scans to end by line.
    /// </summary>
    public void SkipLine()
    {
        // Stops before the line break, leaving '\r' or '\n' under the cursor; the IsAtEnd test
        // stops a '\0' end marker from looping.
        for (char c = this.Peek(); c != '\r' && (c != '\n') && !this.IsAtEnd(); c = this.Peek())
        {
            this.Advance();
        }
    }

    /// <summary>
    /// Scans to white space that splits words position.
    /// </summary>
    public void SkipWhitespace()
    {
        // '\0' is not white space, so this loop ends at the end of the text.
        while (char.IsWhiteSpace(this.Peek()))
        {
            this.Advance();
        }
    }

    /// <summary>
    /// Determines whether the specified value is in the indexes.
    /// </summary>
    /// <param name="value">The character value.</param>
    /// <param name="chars">The array characters.</param>
    /// <returns>
    /// <c>true</c> if the value in the chars; otherwise, <c>false</c>.
    /// </returns>
    protected bool ContainsChar(char value, char[] chars)
    {
        foreach (char c in chars)
        {
            if (value == c)
            {
                return true;
            }
        }

        return false;
    }
}
