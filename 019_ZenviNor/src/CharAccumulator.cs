/// <summary>
/// Collects characters in a char array rented from a pool that the caller passes on each call, and
/// counts how many are in use. When an append would not fit, Grow rents an array twice the needed
/// size, copies the used part and returns the old array to the pool. Release returns the array and
/// clears the count. Being a struct, a copy shares the array but keeps its own count.
/// </summary>
internal struct CharAccumulator
{
    char[] scratch;
    // The number of chars currently in use in the scratch buffer.
    int scratchUsed;

    private CharAccumulator(char[] s)
    {
        this.scratch = s;
        this.scratchUsed = 0;
    }

    public int GetLength()
    {
        return scratchUsed;
    }

    public void SetLength(int value)
    {
        this.scratchUsed = value;
    }

    public bool IsNull()
    {
        return this.scratch == null;
    }

    public void Append(IArrayAccessor<char> bufferPool, char value)
    {
        int oldScratchUsed = scratchUsed;
        // Grows only when full, with a needed size of one, so 16 used of 16 rents an array of 34.
        if (oldScratchUsed == scratch.Length)
            Grow(bufferPool, 1);

        scratch[oldScratchUsed] = value;
        scratchUsed = oldScratchUsed + 1;
    }

    public void Append(IArrayAccessor<char> bufferPool, char[] inBuffer, int offset, int count)
    {
        // The check also grows on an exact fit: 10 used plus 6 in a 16-slot array rents (10 + 6) ·
        // 2 = 32.
        if (scratchUsed + count >= scratch.Length)
            Grow(bufferPool, count);

        global::System.Array.Copy(inBuffer, offset, scratch, scratchUsed, count);
        scratchUsed += count;
    }

    public void Release(IArrayAccessor<char> bufferPool)
    {
        if (scratch != null)
        {
            CharArrayHelper.ReleaseCharArray(bufferPool, scratch);
            scratch = null;
        }
        // The count is reset even when no array was held.
        scratchUsed = 0;
    }

    private void Grow(IArrayAccessor<char> bufferPool, int minCapacity)
    {
        char[] newScratch = CharArrayHelper.ToCharArray(bufferPool, (scratchUsed + minCapacity) * 2);
        if (scratch != null)
        {
            global::System.Array.Copy(scratch, newScratch, scratchUsed);
            CharArrayHelper.ReleaseCharArray(bufferPool, scratch);
        }
        scratch = newScratch;
    }

    public override string ToString()
    {
        return Substring(0, this.scratchUsed);
    }

    public string Substring(int offset, int count)
    {
        return new string(this.scratch, offset, count);
    }

    public char[] GetBuffer()
    {
        return this.scratch;
    }
}
