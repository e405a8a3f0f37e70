/// <summary>
/// Header reader whose offset is always zero and whose size comes from ReadCount.
/// </summary>
internal sealed class NonEntityObjectReader : BinaryHeaderReader
{
    protected override long ReadOffset() => 0L;

    protected override long ReadSize() => ReadCount();
}
