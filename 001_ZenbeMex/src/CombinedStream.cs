/// <summary>
/// Sends every write to two child byte streams, and returns the first child's bytes followed by the
/// second's. The constructors differ only in where the children come from: passed in, taken from
/// items 1 and 2 of a bit set, or cloned from another instance, which shares its source and bit
/// set. Reset and Clone act on both children.
/// </summary>
internal sealed class CombinedStream : global::IByteStream
{
    protected readonly global::Source3 source;

    protected readonly global::IBitSet bitSet;

    protected readonly global::IByteStream first;

    protected readonly global::IByteStream second;

    internal CombinedStream(global::Source3 source, global::IByteStream first, global::IByteStream second)
    {
        this.source = source;
        bitSet = source.GetBitSet();
        this.first = first;
        this.second = second;
    }

    public CombinedStream(global::IBitSet bitSet)
    {
        this.bitSet = bitSet;
        first = bitSet.GetItem(1);
        second = bitSet.GetItem(2);
    }

    public CombinedStream(global::CombinedStream other)
    {
        source = other.source;
        bitSet = other.bitSet;
        first = other.first.Clone();
        second = other.second.Clone();
    }

    public void Write(byte[] buffer, int offset, int count)
    {
        first.Write(buffer, offset, count);
        second.Write(buffer, offset, count);
    }

    public byte[] GetCombinedBytes()
    {
        // Only instances built with a source can run the preparation step. The bit-set constructor
        // leaves source null, so those instances go straight to concatenation.
        if ((source != null) && global::BinaryIO.RequiresPreparation(source))
        {
            global::ByteStreamHelper.Prepare(source, first, second);
        }

        return global::ArrayComparer.Concat(first.GetCombinedBytes(), second.GetCombinedBytes());
    }

    public global::IByteStream Clone()
    {
        return new global::CombinedStream(this);
    }

    public void Reset()
    {
        first.Reset();
        second.Reset();
    }
}
