/// <summary>
/// Wraps a StringBuilder and adds checks, trims and filters based on CharClass.camk.
/// </summary>
internal sealed class TextBuffer
{
    private readonly global::System.Text.StringBuilder buffer;

    // Constructors

    internal TextBuffer() { this.buffer = new global::System.Text.StringBuilder(); }
    internal TextBuffer(string s) { this.buffer = new global::System.Text.StringBuilder(s); }

    /// <summary>
    /// Setting Length to 0 empties the buffer but keeps its capacity.
    /// </summary>
    internal void Clear() { this.buffer.Length = 0; }
    /// <summary>
    /// Appends the other buffer's current contents and leaves that buffer unchanged.
    /// </summary>
    internal void Append(TextBuffer sb) { this.buffer.Append(sb.buffer); }

    internal void RemoveLeadingNewline()
    {
        if (this.buffer.Length > 0 && this.buffer[0] == '\n')
            this.buffer.Remove(0, 1);
    }

    internal bool HasNonWhitespace()
    {
        for (int i = 0; i < this.buffer.Length; i++)
        {
            if (!CharClass.camk(this.buffer[i]))
            {
                return true;
            }
        }
        return false;
    }

    internal bool HasNonWhitespaceOrNull()
    {
        for (int i = 0; i < this.buffer.Length; i++)
        {
            char ch = this.buffer[i];
            // Unlike HasNonWhitespace, a NUL character does not count as content here.
            if (ch != 0 && !CharClass.camk(ch))
            {
                return true;
            }
        }
        return false;
    }

    internal void TrimLeadingWhitespace()
    {
        int nonWs = this.CountLeadingWhitespace();
        // Removes the whole leading run of camk characters in one call.
        if (nonWs > 0) this.buffer.Remove(0, nonWs);
    }

    internal void RemoveMarker()
    {
        // Passing null as the replacement removes every occurrence of the marker.
        this.buffer.Replace("\x00C2", null);
    }

    internal void ReplaceNulls()
    {
        // Each NUL becomes the Unicode replacement character.
        this.buffer.Replace('\0', '�');
    }


    internal string ToTrimmedString()
    {
        // Returns the leading run of camk characters itself, not the rest of the text; with no
        // such run the result is empty.
        int nonWs = this.CountLeadingWhitespace();
        if (nonWs > 0)
        {
            char[] str = new char[nonWs];
            this.buffer.CopyTo(0, str, 0, nonWs);
            return new string(str);
        }
        else
        {
            return string.Empty;
        }
    }

    internal string ToFilteredString()
    {
        global::System.Text.StringBuilder sb = new global::System.Text.StringBuilder();
        for (int i = 0; i < this.buffer.Length; i++)
        {
            char ch = this.buffer[i];
            // Keeps only the characters that camk accepts and drops all others.
            if (CharClass.camk(ch)) sb.Append(ch);
        }
        return sb.ToString();
    }

    internal string GetText()
    {
        return this.buffer.ToString();
    }

    internal bool IsEmpty()
    {
        return (this.buffer.Length == 0);
    }

    private int CountLeadingWhitespace()
    {
        int i = 0;
        // Counts from the start until the first character that camk rejects; an empty buffer gives
        // 0.
        while (i < this.buffer.Length && CharClass.camk(this.buffer[i]))
            i++;
        return i;
    }
}
