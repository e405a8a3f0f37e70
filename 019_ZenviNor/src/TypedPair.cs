/// <summary>
/// Immutable triple of two buffer slices and a long offset. The constructor arguments map, in
/// order, to Left, Right and Offset.
/// </summary>
internal sealed class TypedPair<TBasicBlock>
{
    public readonly BufferSlice<TBasicBlock> Left;
    public readonly BufferSlice<TBasicBlock> Right;
    public readonly long Offset;

    public TypedPair(BufferSlice<TBasicBlock> dimensionBlock, BufferSlice<TBasicBlock> dimensionBlockEnd, long index)
    {
        Left = dimensionBlock;
        Right = dimensionBlockEnd;
        Offset = index;
    }
}
