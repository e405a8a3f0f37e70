/*
 * Collects characters in an array leased from a pool and tracks the used length apart from the
 * array size. Append and AppendRange call Grow, which leases a larger array, copies the used part
 * and returns the old array. Release hands the array back and resets the length. Because this is a
 * struct, every copy holds the same array reference but keeps its own count.
 */
using System;

internal struct CharBuffer
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private char[] text;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int count;

    private CharBuffer(char[] text)
    {
        this.text = text;
        this.count = 0;
    }

    public int GetLength()
    {
        return this.count;
    }

    /// <summary>
    /// Sets the used length with no check against the array size. ToString and GetString read up to
    /// this length.
    /// </summary>
    public void SetLength(int value)
    {
        this.count = value;
    }

    public bool HasNoBuffer()
    {
        return this.text == null;
    }

    public void Append(IChunkReader pool, char c)
    {
        if (this.count == this.text.Length)
            Grow(pool, 1);

        this.text[this.count++] = c;
    }

    public void AppendRange(IChunkReader pool, char[] str, int index, int length)
    {
        // Grows when the new length would equal the array size, not only when it would exceed it.
        if (this.count + length >= this.text.Length)
            Grow(pool, length);

        Array.Copy(str, index, this.text, this.count, length);
        this.count += length;
    }

    public void Release(IChunkReader pool)
    {
        if (this.text != null)
        {
            BufferPoolUtil.Return(pool, this.text);
            this.text = null;
        }

        this.count = 0;
    }

    private void Grow(IChunkReader pool, int additional)
    {
        // Asks for twice the needed size. For example, a count of 10 plus 1 more character
        // requests 22.
        var newText = BufferPoolUtil.Lease(pool, (this.count + additional) * 2);

        if (this.text != null)
        {
            Array.Copy(this.text, newText, this.count);
            BufferPoolUtil.Return(pool, this.text);
        }

        this.text = newText;
    }

    public override string ToString()
    {
        return this.GetString(0, this.count);
    }

    public string GetString(int start, int length)
    {
        return new string(this.text, start, length);
    }

    public char[] GetBuffer()
    {
        return this.text;
    }
}
