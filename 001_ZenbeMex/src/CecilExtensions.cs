/// <summary>
/// Typed view over a five-slot object array whose slots 1 to 4 hold a name, items, tags and a
/// label.
/// </summary>
internal sealed class StoredRecord : TaggedRecordBase
{
    private StoredRecord(object[] data) : base(data) { }

    internal StoredRecord() { }

    /// <summary>
    /// Returns null rather than a record when the base tag check fails, so callers must test the
    /// result.
    /// </summary>
    internal static StoredRecord Parse(object[] data)
    {
        var record = new StoredRecord(data);

        if (!record.IsTagMatch())
        {
            return null;
        }

        return record;
    }

    internal string GetName()
    {
        // Each getter casts its slot and throws InvalidCastException when the slot holds an object
        // of another type.
        return (string)GetValues()[1];
    }

    internal void SetName(string value)
    {
        GetValues()[1] = value;
    }

    internal object[] GetItems()
    {
        return (object[])GetValues()[2];
    }

    internal void SetItems(object[] value)
    {
        GetValues()[2] = value;
    }

    internal string[] GetTags()
    {
        return (string[])GetValues()[3];
    }

    internal void SetTags(string[] value)
    {
        GetValues()[3] = value;
    }

    internal string GetLabel()
    {
        return (string)GetValues()[4];
    }

    internal void SetLabel(string value)
    {
        GetValues()[4] = value;
    }

    protected override string GetTag()
    {
        return StringTable2.Lookup(-2076673841);
    }

    protected override int GetLength()
    {
        return 5;
    }
}
