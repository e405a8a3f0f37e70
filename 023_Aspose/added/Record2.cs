/// <summary>
/// Base of the EMF records that take over another record's state: the record's size in bytes, its 8-byte
/// header included, as the writers that pad GetSize() - 8 bytes read it. d(other) is the equality of that
/// base state, which the records' own equality builds on.
/// </summary>
internal class Record2
{
    private int size;

    internal Record2()
    {
    }

    internal Record2(Record2 source)
    {
        this.size = source.size;
    }

    internal int GetSize()
    {
        return this.size;
    }

    protected bool d(Record2 other)
    {
        return this.size == other.size;
    }

    public override bool Equals(object obj)
    {
        if (obj == null || obj.GetType() != this.GetType())
        {
            return false;
        }

        return this.d((Record2)obj);
    }

    public override int GetHashCode()
    {
        return this.size;
    }
}
