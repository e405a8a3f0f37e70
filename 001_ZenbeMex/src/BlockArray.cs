/// <summary>
/// Holds a fixed-length array of Stream2 elements created from one shared BlockCipherState and
/// applies each operation element by element. Index i here is paired with index i of any other
/// BlockArray argument. The length is set at construction and never changes, though the indexer can
/// replace individual elements. Every pairwise method loops over this array's length, so arguments
/// must have at least as many elements.
/// </summary>
internal sealed class BlockArray
{
    private readonly Stream2[] LinesColors;

    internal BlockArray(BlockCipherState state, int len)
    {
        LinesColors = new Stream2[len];
        for (int i = 0; i < len; i++)
            LinesColors[i] = new Stream2(state);
    }

    internal Stream2 this[int Item]
    {
        get { return LinesColors[Item]; }
        set { LinesColors[Item] = value; }
    }

    internal void CopyFrom(BlockArray lines)
    {
        for (int i = 0; i < LinesColors.Length; i++)
            LinesColors[i].CopyFrom(lines.LinesColors[i]);
    }

    internal bool AnyHasFlag(int bitN)
    {
        for (int i = 0; i < LinesColors.Length; i++)
        {
            if (LinesColors[i].HasFlag(bitN))
                return true;
        }
        return false;
    }

    internal void IntersectWith(BlockArray x)
    {
        for (int i = 0; i < LinesColors.Length; i++)
            LinesColors[i].IntersectWith(x.LinesColors[i]);
    }

    internal void Reset()
    {
        for (int i = 0; i < LinesColors.Length; i++)
            LinesColors[i].Reset();
    }

    internal void AddFrom(BlockArray x)
    {
        for (int i = 0; i < LinesColors.Length; i++)
            LinesColors[i].AddFrom(x.LinesColors[i]);
    }

    internal void Invert()
    {
        for (int i = 0; i < LinesColors.Length; i++)
            LinesColors[i].Invert();
    }

    internal int GetLength()
    {
        return LinesColors.Length;
    }

    /// <summary>
    /// Adds the per-element results rather than combining them bitwise; for example, element
    /// results 2, 0 and 3 give 5.
    /// </summary>
    internal int SumOf(BlockArray lineColors, BlockArray colors)
    {
        int xor = 0;
        for (int i = 0; i < LinesColors.Length; i++)
            xor += LinesColors[i].SumOf(lineColors.LinesColors[i], colors.LinesColors[i]);
        return xor;
    }

    internal void Reduce()
    {
        for (int i = 0; i < LinesColors.Length; i++)
            LinesColors[i].Reduce();
    }

    /// <summary>
    /// Element i is written at offsetInBytes plus i times the stride; with a stride of 16 and an
    /// offset of 32, elements land at 32, 48, 64 and so on.
    /// </summary>
    internal void WriteTo(BlockCipherState dimension, byte[] bytes, int offsetInBytes)
    {
        for (int i = 0; i < LinesColors.Length; i++)
            LinesColors[i].WriteTo(bytes, offsetInBytes + i * dimension.GetStride());
    }

    internal void ApplyTo(Stream2 newBits, BlockArray colors)
    {
        for (int i = 0; i < LinesColors.Length; i++)
            LinesColors[i].ApplyTo(newBits, colors.LinesColors[i]);
    }

    internal void MergeFrom(BlockArray colors)
    {
        for (int i = 0; i < LinesColors.Length; i++)
            LinesColors[i].MergeFrom(colors.LinesColors[i]);
    }

    internal void Flip()
    {
        for (int i = 0; i < LinesColors.Length; i++)
            LinesColors[i].Flip();
    }

    internal void Shift()
    {
        for (int i = 0; i < LinesColors.Length; i++)
            LinesColors[i].Shift();
    }

    internal void ExchangeWith(BlockArray colors)
    {
        for (int i = 0; i < LinesColors.Length; i++)
            LinesColors[i].ExchangeWith(colors.LinesColors[i]);
    }

    internal void LoadFrom(byte[] data, int startIndex)
    {
        // Each start index is cast to ushort, so a sum above 65535 wraps around to a small index.
        for (int i = 0; i < LinesColors.Length; i++)
            LinesColors[i].LoadFrom(data, (ushort)(startIndex + i));

    }


    internal void LoadSequence(byte[] data, ushort startIndex)
    {
        // The ushort start index goes up by one after each element, giving consecutive indices,
        // and wraps past 65535.
        for (int i = 0; i < LinesColors.Length; i++)
            LinesColors[i].LoadSequence(data, startIndex++);
    }

    internal void StoreSequence(byte[] data, ushort nLine)
    {
        // Element i goes to index Length * nLine + i, so each nLine selects a block of Length
        // consecutive indices; with 4 elements and nLine 2 the indices are 8 through 11.
        for (int i = 0; i < LinesColors.Length; i++)
            LinesColors[i].StoreSequence(data, (ushort)(LinesColors.Length * nLine + i));
    }

    internal void MultiplyInto(BlockArray lineColors, BlockArray colors)
    {
        for (int i = 0; i < LinesColors.Length; i++)
            LinesColors[i].MultiplyInto(lineColors.LinesColors[i], colors.LinesColors[i]);
    }
}
