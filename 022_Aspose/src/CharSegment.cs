/// <summary>
/// Describes a slice of a char array by offset and count without copying the array. ToString copies
/// only that slice into a new string.
/// </summary>
internal readonly struct CharSegment
{
    private readonly char[] buffer;
    private readonly int offset;
    private readonly int count;

    public CharSegment(char[] data, int startIndex, int length)
    {
        this.buffer = data;
        this.offset = startIndex;
        this.count = length;
    }

    /// <summary>
    /// The index is into the whole buffer, not relative to the offset. With offset 5, this[0] reads
    /// buffer[0].
    /// </summary>
    public char this[int idx]
    {
        get
        {
            return this.buffer[idx];
        }
    }

    public char[] GetBuffer()
    {
        return this.buffer;
    }

    public int GetOffset()
    {
        return this.offset;
    }

    public int GetCount()
    {
        return this.count;
    }

    public override string ToString()
    {
        return new string(this.buffer, this.offset, this.count);
    }
}
