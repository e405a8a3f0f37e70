/*
 * Writes a byte translation table in inverted form: a zero byte, a count byte, then one byte per
 * value. The count is the largest nonzero value in the forward map, and for each value from 1 to
 * that count the byte written is the index that maps to it, or 0 when no index does. For example
 * forwardMap[3] = 2 and forwardMap[5] = 1 give the bytes 0, 2, 5, 3.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed class CharMapTableWriter : ChildSerializerBase
{
    private ByteTranslationTable _table;
    private BigEndianWriter _writer;

    public CharMapTableWriter(ByteTranslationTable table, BigEndianWriter writer)
    {
        _table = table;
        _writer = writer;
    }

    public void WriteSegments()
    {
        _writer.WriteUInt8(0);
        SortedDictionary<ushort, ushort> colorChannelMaps = new SortedDictionary<ushort, ushort>();
        // Index 0 and zero entries are skipped; two indices with the same nonzero value make Add
        // throw an ArgumentException.
        for (ushort i = 1; i < _table.forwardMap.Length; i++)
        {
            if (_table.forwardMap[i] != 0)
            {
                colorChannelMaps.Add(_table.forwardMap[i], i);
            }
        }

        // An empty map gives 0, so only the zero count is written.
        ushort selectedColor = GetMaximumChannel(colorChannelMaps);
        _writer.WriteUInt8((byte)selectedColor);
        for (ushort i = 1; i < selectedColor + 1; i++)
        {
            if (colorChannelMaps.ContainsKey(i))
            {
                _writer.WriteUInt8((byte)colorChannelMaps[i]);
            }
            else
            {
                _writer.WriteUInt8(0);
            }
        }
    }

    /// <summary>
    /// Gets the largest key.
    /// </summary>
    /// <param name="sortedDictionary">The code map.</param>
    /// <returns>The largest key.</returns>
    private ushort GetMaximumChannel(SortedDictionary<ushort, ushort> sortedDictionary)
    {
        return sortedDictionary.Keys.DefaultIfEmpty().Max();
    }
}
