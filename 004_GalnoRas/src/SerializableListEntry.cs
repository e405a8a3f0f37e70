using System.Collections;
using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Holds a file name, a list of items and a payload.
/// </summary>
internal sealed class SerializableListEntry : IRecordSource2
{
    private string fileName;
    private IList items;
    private byte[] payload;

    /// <summary>
    /// Initializes a new instance of the <see cref="SerializableListEntry"/> class.
    /// </summary>
    /// <param name="fileName">The file name.</param>
    /// <param name="items">The items.</param>
    /// <param name="payload">The payload.</param>
    public SerializableListEntry(string fileName, IList items, byte[] payload)
    {
        this.fileName = fileName;
        this.items = EnvironmentHelpers.ListFromCollection(items);
        this.payload = payload;
    }

    /// <summary>
    /// Gets the file name.
    /// </summary>
    public string GetFileName()
    {
        return this.fileName;
    }

    /// <summary>
    /// Gets the items.
    /// </summary>
    public IList GetItems()
    {
        return this.items;
    }

    /// <summary>
    /// Gets the payload.
    /// </summary>
    public byte[] GetPayload()
    {
        // Returns the stored array itself, so callers share it with this entry.
        return this.payload;
    }

    /// <summary>
    /// Returns this instance.
    /// </summary>
    public SerializableListEntry GetRecord()
    {
        // The entry acts as its own record.
        return this;
    }
}
