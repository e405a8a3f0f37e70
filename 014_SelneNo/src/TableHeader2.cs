using System.IO;

/// <summary>
/// A binary table header.
/// </summary>
internal sealed class TableHeader2
{
    private ushort firstWord;

    private ushort secondWord;

    private ushort thirdWord;

    private uint firstLong;

    private ushort entryCount;

    private uint secondLong;

    private ushort lastWord;

    internal TableHeader2()
    {
    }

    /// <summary>
    /// Reads the header from the specified reader.
    /// </summary>
    /// <param name="reader">The reader.</param>
    internal void Read(BinaryReader reader)
    {
        this.firstWord = reader.ReadUInt16();
        this.secondWord = reader.ReadUInt16();
        this.thirdWord = reader.ReadUInt16();
        this.firstLong = reader.ReadUInt32();
        this.entryCount = reader.ReadUInt16();
        this.secondLong = reader.ReadUInt32();
        this.lastWord = reader.ReadUInt16();
    }

    /// <summary>
    /// Gets the number of entries.
    /// </summary>
    /// <returns>The number of entries.</returns>
    internal int GetEntryCount()
    {
        // Widened from ushort, so the result is always in the range 0 to 65535.
        return this.entryCount;
    }
}
