/// <summary>
/// Splits a shared int array into segments that each end at a negative token holding the bitwise
/// complement of its value; the indexer reads through a segment's offset and undoes the complement
/// at its last position.
/// </summary>
internal struct SegmentRange
{
    private readonly int[] tokens;
    private readonly int start;
    public readonly int Length;
    public SegmentRange(int[] tokens, int start, int subTokens)
    {
        this.tokens = tokens;
        this.start = start;
        this.Length = subTokens;
    }

    public int this[int index]
    {
        get
        {
            int token = tokens[start + index];
            if (token < 0)
            {
                if (index == Length - 1)
                    token = ~token;
            }
            return token;
        }
    }

    public static SegmentRange[] SplitRanges(int[] tokens, int entities)
    {
        int count, offset, entityIndex, i;

        // Tokens {4, ~7, 2} give ranges [4, 7] and [2]; entities must be at least the segment
        // count, else IndexOutOfRangeException.
        SegmentRange[] entityArray = new SegmentRange[entities];
        count = 0;
        offset = 0;
        entityIndex = 0;

        for (i = 0; i < tokens.Length; i++)
        {
            count++;
            if (tokens[i] < 0)
            {
                entityArray[entityIndex++] = new SegmentRange(tokens, offset, count);
                offset += count;
                count = 0;
            }
        }
        if (count > 0)
            entityArray[entityIndex++] = new SegmentRange(tokens, offset, count);
        return entityArray;
    }
}
