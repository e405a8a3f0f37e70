using System.IO;

internal sealed class ChunkRecord : RecordBase6
{
    private FlaggedRecord fileConfiguration;

    /// <summary>
    /// Gets or sets the size.
    /// </summary>
    public uint Size;

    /// <summary>
    /// Gets or sets the items.
    /// </summary>
    public ColorTable2[] Items;

    /// <summary>
    /// Gets the file configuration.
    /// </summary>
    public FlaggedRecord GetPage()
    {
        return this.fileConfiguration;
    }

    private void SetFileConfiguration(FlaggedRecord value)
    {
        this.fileConfiguration = value;
    }

    /// <summary>
    /// The configuration is read first because RecordReader7 uses it to read the items that follow
    /// Size.
    /// </summary>
    public ChunkRecord Read(BinaryReader reader)
    {
        var configuration = default(FlaggedRecord);
        this.SetFileConfiguration(configuration.ReadFrom(reader));
        this.Size = reader.ReadUInt32();
        this.Items = RecordReader7.ReadRecords(reader, this.GetPage(), false);
        return this;
    }
}
