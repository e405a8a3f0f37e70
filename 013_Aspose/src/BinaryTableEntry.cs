using System.Collections.Generic;

/// <summary>
/// Base of an entry read from a binary table.
/// </summary>
internal abstract class BinaryTableEntry
{
    /// <summary>
    /// Offset of the entry from the beginning of the containing table.
    /// </summary>
    protected uint tableLength;

    /// <summary>
    /// Load entry from the reader.
    /// </summary> 
    /// <param name="reader">Reader, from which need data to load.</param>  
    internal abstract void ReadFrom(TableReader reader);

    protected BinaryTableEntry(long offset)
    {
        tableLength = (uint)offset;
    }

    protected BinaryTableEntry(long v, long offset)
    {
        // A zero relative offset is rejected before the position is computed.
        if (offset == 0)
        {
            throw new InvalidEntryException(StringTable.d(2013332888));
        }

        // offset from the beginning of containing table 
        tableLength = (uint)(v + offset);
    }

    public uint GetTableLength()
    {
        return tableLength;
    }

    #region Internal methods

    /// <summary>
    /// Deserialize list of pairs.
    /// </summary>        
    internal static Dictionary<string, long> ReadNameOffsets(int pairsNum, TableReader reader)
    {
        Dictionary<string, long> result = new Dictionary<string, long>();
        for (int i = 0; i < pairsNum; i++)
        {
            // Each pair is a 4-character name followed by a value. A name that appears twice makes
            // Dictionary.Add throw.
            string name = reader.prinolor(4);
            long value = reader.kcr();
            result.Add(name, value);
        }

        return result;
    }

    /// <summary>
    /// Deserialize list of ids.
    /// </summary>        
    internal static List<ushort> ReadUInt16List(TableReader reader)
    {
        // The list is prefixed by its 16-bit count.
        ushort numbers = reader.kcr();
        var result = new List<ushort>(numbers);
        for (int i = 0; i < numbers; i++)
        {
            result.Add(reader.kcr());
        }

        return result;
    }

    /// <summary>
    /// Reads the data of the item.
    /// </summary>        
    internal static T ReadTable<T>(T item, TableReader reader) where T : BinaryTableEntry
    {
        if (item.GetTableLength() == 0)
        {
            throw new InvalidEntryException(StringTable.d(2013332888));
        }

        item.ReadFrom(reader);
        return item;
    }

    /// <summary>
    /// Returns an empty list of items.
    /// </summary>        
    internal static List<SetType> ReadSetList<SetType, RuleTableType>(TableReader reader)
        where SetType : new()
        where RuleTableType : BinaryTableEntry
    {
        // Reads nothing from the reader and always returns an empty list.
        return new List<SetType>();
    }
    #endregion

}
