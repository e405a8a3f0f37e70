using System.Collections.Generic;

/// <summary>
/// Base class for a table that is read from a binary stream.
/// </summary>
internal abstract class BuildContext
{
    /// <summary>
    /// The position of the table.
    /// </summary>
    protected uint tableOffset;

    /// <summary>
    /// The number of records.
    /// </summary>
    protected ushort recordCount;

    /// <summary>
    /// The header flags.
    /// </summary>
    protected PackedFlags header;

    /// <summary>
    /// The secondary count.
    /// </summary>
    protected ushort secondaryCount;

    /// <summary>
    /// Reads the rest of the table.
    /// </summary>
    /// <param name="values">The values read before the body.</param>
    /// <param name="reader">The reader.</param>
    internal abstract void ReadBody(List<ushort> values, BinaryStreamReader reader);

    /// <summary>
    /// The entries of this table.
    /// </summary>
    protected List<NamedRecord> entries = new List<NamedRecord>();

    /// <summary>
    /// Gets the position of the table.
    /// </summary>
    /// <value>The position.</value>
    public uint GetTableOffset()
    {
        return tableOffset;
    }

    /// <summary>
    /// The number of records.
    /// </summary>
    /// <value>The total number of records.</value>
    public ushort GetRecordCount()
    {
        return recordCount;
    }

    /// <summary>
    /// Gets the header flags.
    /// </summary>
    /// <value>The header flags.</value>
    public PackedFlags GetHeader()
    {
        return header;
    }

    /// <summary>
    /// Gets the secondary count.
    /// </summary>
    /// <value>The secondary count.</value>
    public ushort GetSecondaryCount()
    {
        return secondaryCount;
    }

    /// <summary>
    /// Gets the entries of this table.
    /// </summary>
    /// <value> The entries.</value>
    public List<NamedRecord> GetEntries()
    {
        return entries;
    }

    /// <summary>
    /// Reads the table at the given position.
    /// </summary>
    /// <param name="position">The position of the table.</param>
    /// <param name="reader">The reader.</param>
    internal void Read(long position, BinaryStreamReader reader)
    {
        // The position is narrowed to uint and recorded before the seek, so it holds where the
        // header starts.
        tableOffset = (uint)position;
        reader.Seek(tableOffset);
        recordCount = reader.ReadUInt16();
        header = new PackedFlags(reader.ReadUInt16());
        List<ushort> values = BinaryRecord.ReadUShortList(reader);
        // The header is read in a fixed order: count, flags, list, then the optional count. When
        // the flag is clear nothing is read and 65535 is stored, so the body starts right after
        // the list.
        secondaryCount = header.HasBitSixteen() ? reader.ReadUInt16() : (ushort)65535;
        // The body gets the list already read, with the reader placed just after the header.
        ReadBody(values, reader);
    }

    /// <summary>
    /// Reads an entry.
    /// </summary>
    /// <typeparam name="T">The entry type.</typeparam>
    /// <param name="table">The entry.</param>
    /// <param name="err">The reader.</param>
    /// <returns>The entry.</returns>
    internal static T ReadEntry<T>(T table, BinaryStreamReader err) where T : NamedRecord
    {
        // An entry whose value is 0 is rejected before any read, so the reader does not advance.
        if (table.GetValue() == 0)
        {
            throw new ArgumentError(StringDecoder.DecodeString(312505515));
        }
        else
        {
            ((BinaryRecord)(object)table).Read(err);
            return table;
        }
    }
}
