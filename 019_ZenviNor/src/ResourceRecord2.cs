using System.IO;

/// <summary>
/// Provides operations with dictionary header data.
/// </summary>
internal sealed class ResourceRecord2 : RecordBase6
{
    /// <summary>
    /// Field of the <see cref="GetPage"/> value.
    /// </summary>
    private FlaggedRecord page;

    /// <summary>
    /// Gets the code for the dictionary id.
    /// </summary>
    public FlaggedRecord GetPage()
    {
        return this.page;
    }

    /// <summary>
    /// Sets the code for the dictionary id.
    /// </summary>
    private void SetPage(FlaggedRecord a)
    {
        this.page = a;
    }

    /// <summary>
    /// Reads the specified stream.
    /// </summary>
    /// <param name="rs">
    /// The binary data stream.
    /// </param>
    /// <returns>
    /// Current dictionary.
    /// </returns>
    public ResourceRecord2 Read(BinaryReader rs)
    {
        // The page record is read first because it is passed on to the entry reader and controls
        // how the entries are read.
        this.SetPage(default(FlaggedRecord).ReadFrom(rs));
        this.Entries = RecordReader7.ReadRecords(rs, this.GetPage(), false);
        return this;
    }

    /// <summary>
    /// Collection of dictionary entries.
    /// </summary>
    public ColorTable2[] Entries;
}
