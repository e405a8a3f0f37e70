/// <summary>
/// Reads once from the underlying byte buffer into its block buffer and reports success with
/// however many bytes arrived.
/// </summary>
internal sealed class BlockReader : BlockBase
{
    public BlockReader(ByteBuffer buffer, int size) : base(buffer, size, BlockKind.Read, 0) {}

    protected override BlockResult ReadBlock()
    {
        int count = GetByteBuffer().Read(GetBuffer(), 0, GetBuffer().Length);
        return new BlockResult { Success = true, Count = count };
    }
}
