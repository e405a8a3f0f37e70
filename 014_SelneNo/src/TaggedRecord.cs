/// <summary>
/// A binary record that carries a name.
/// </summary>
internal abstract class TaggedRecord : BinaryRecord
{
    /// <summary>
    /// Set once in the constructor. The offset is passed on to the base record.
    /// </summary>
    protected readonly string name;

    internal TaggedRecord(long offset, string name) : base(offset)
    {
        this.name = name;
    }

    /// <summary>
    /// Gets the record name.
    /// </summary>
    public string GetName()
    {
        return name;
    }
}
