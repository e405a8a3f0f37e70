/// <summary>
/// Holds a growing list of StringBuilders addressed by a current index, creating builders lazily
/// when the current one is requested rather than when the index moves; Clear drops every builder
/// and returns the index to zero.
/// </summary>
internal sealed class LineBuffer
{
    private int index;
    private readonly System.Collections.Generic.List<System.Text.StringBuilder> buffers =
        new System.Collections.Generic.List<System.Text.StringBuilder>();

    public LineBuffer()
    {
    }

    internal System.Text.StringBuilder GetCurrentBuffer()
    {
        // Adds enough builders to make the index valid: index 2 with no builders gives missing 3,
        // so three are added; a negative index adds none and the indexer then throws.
        int missing = this.index - this.buffers.Count + 1;
        for (int i = 0; i < missing; i++)
        {
            this.buffers.Add(new System.Text.StringBuilder());
        }

        return this[this.index];
    }

    internal int GetIndex()
    {
        return this.index;
    }

    internal void SetIndex(int value)
    {
        this.index = value;
    }

    internal int GetBufferCount()
    {
        return this.buffers.Count;
    }

    internal System.Text.StringBuilder this[int position] => this.buffers[position];

    internal int GetMaxLength()
    {
        int maxLength = 0;
        foreach (System.Text.StringBuilder buffer in this.buffers)
        {
            maxLength = System.Math.Max(maxLength, buffer.Length);
        }

        return maxLength;
    }

    internal void Clear()
    {
        this.index = 0;
        this.buffers.Clear();
    }

    internal void Advance()
    {
        this.index++;
    }
}
