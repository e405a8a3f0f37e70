/// <summary>
/// View over a slice of a shared char array; the array itself is never copied.
/// </summary>
internal readonly struct CharSegment
{
    private readonly char[] chars;

    private readonly int offset;

    private readonly int length;

    public CharSegment(char[] chars, int offset, int length)
    {
        this.chars = chars;
        this.offset = offset;
        this.length = length;
    }

    /// <summary>
    /// Gets char at index.
    /// </summary>
    public char this[int index] => chars[index];

    /// <summary>
    /// Gets buffer.
    /// </summary>
    public char[] GetChars()
    {
        return chars;
    }

    /// <summary>
    /// Gets start index.
    /// </summary>
    public int GetOffset()
    {
        return offset;
    }

    /// <summary>
    /// Gets length.
    /// </summary>
    public int GetLength()
    {
        return length;
    }

    /// <summary>
    /// Converts to string.
    /// </summary>
    public override string ToString()
    {
        // Throws if offset and length run past the end of the array.
        return new string(chars, offset, length);
    }
}
