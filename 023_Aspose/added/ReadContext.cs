/// <summary>
/// Base of the EMF entries as the archive reader and writer keep them: the entry's offset in the stream
/// and its size in bytes, its 8-byte header included, as the readers that skip GetSize() - 8 bytes read it.
/// An entry built from another takes over both; d(other) and Matches(other) are the equality of that base
/// state, which the entries' own equality builds on.
/// </summary>
internal class ReadContext
{
    private long offset;
    private int size;

    internal ReadContext()
    {
    }

    internal ReadContext(ReadContext source)
    {
        this.offset = source.offset;
        this.size = source.size;
    }

    internal long GetOffset()
    {
        return this.offset;
    }

    internal int GetSize()
    {
        return this.size;
    }

    protected bool d(ReadContext other)
    {
        return this.offset == other.offset && this.size == other.size;
    }

    protected bool Matches(ReadContext other)
    {
        return this.d(other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null || obj.GetType() != this.GetType())
        {
            return false;
        }

        return this.d((ReadContext)obj);
    }

    public override int GetHashCode()
    {
        return this.offset.GetHashCode() * 397 ^ this.size;
    }
}
