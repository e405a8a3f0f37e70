/// <summary>
/// Reads object entries, clearing the buffer and locating the owner handle.
/// </summary>
internal sealed class ObjectEntryWriter : FieldDataReader
{
    public override void ReadBody()
    {
        // The buffer is cleared first so data left from a previous entry does not leak into this
        // one.
        this.ClearBuffer();
        base.ReadBody();
    }

    internal override string ReadText()
    {
        return this.ReadString();
    }

    protected override void ReadTail()
    {
        // Seeks to the owner handle before the base class reads the tail, because the base reads
        // from the current position.
        this.SeekToOwnerHandle();
        base.ReadTail();
    }
}
