/// <summary>
/// Extends a RecordBase4, which the base constructor builds from a source record, with an owner and
/// a short flags value. Each has a plain getter and setter, and both hold their default values
/// until set.
/// </summary>
sealed class RecordInfo3 : RecordBase4
{
    private RecordOwner owner;
    private short flags;

    internal RecordInfo3(RecordBase4 source) : base(source)
    {
    }

    internal RecordOwner GetOwner()
    {
        return owner;
    }

    internal void SetOwner(RecordOwner value)
    {
        owner = value;
    }

    internal short GetFlags()
    {
        return flags;
    }

    internal void SetFlags(short value)
    {
        flags = value;
    }
}
