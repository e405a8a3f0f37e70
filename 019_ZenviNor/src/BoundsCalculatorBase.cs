/// <internal/>
internal abstract class BoundsCalculatorBase
{
    public DataAccessor accessor;
    public int[] indices;
    protected MeshIndexHolder source;
    protected BoundsMode mode;

    public abstract bool TrySetMode(BoundsMode validationElement);
    public abstract void ComputeBounds(int numLines, int[] linesInfoData);

    /// <internal/>
    public BoundsCalculatorBase(MeshIndexHolder page)
    {
        source = page;
    }

    /// <internal/>
    public bool HasTable()
    {
        // True only when both the accessor and the index table are set, which ReadColor needs.
        if (accessor == null)
            return false;

        if (indices == null)
            return false;

        return true;
    }

    public virtual BoundsMode GetBlock()
    {
        return mode;
    }

    protected Range2 ReadColor(int index)
    {
        int startIndex = indices[index];
        int vertexIndex = accessor.MapIndex(startIndex);
        return accessor.ReadTriple(vertexIndex);
    }

    protected Range2 ReadColorByIndex(int index)
    {
        // Two lookups happen here: the source info maps index to a position in source.indices, and
        // that entry is then resolved through indices and the accessor by ReadColor.
        int num_vert_ref = source.GetSourceInfo().__ndd3160f2861d84835fa9dcc7(index);
        int vmc = source.indices[num_vert_ref];
        return ReadColor(vmc);
    }

    protected int[] GetPair(int index, int[] zCoords)
    {
        // Pairs are stored flat, so index 3 returns elements 6 and 7.
        int start = index * 2;
        return new int[] { zCoords[start], zCoords[start + 1] };
    }
}
