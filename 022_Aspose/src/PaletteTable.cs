/*
 * Reads a big-endian table starting at offset acnf. The table holds a color count and a pair
 * count, then colorCount-1 16-bit codes and pairCount pairs of 16-bit values. The pairs are then
 * validated against the color count. The accessors expose the parsed counts, codes and pairs.
 */
using System.Collections.Generic;

#pragma warning disable HAA0302 // Displayclass allocation for lambda expression
#pragma warning disable HAA0503 // Explicit new reference type allocation
#pragma warning disable HAA0502 // Explicit new reference type allocation
#pragma warning disable HAA0101 // Array allocation for params parameter
#pragma warning disable HAA0401 // Possible allocation of reference type struct enumerator
#pragma warning disable HAA0601 // Value type to reference type conversion causing boxing allocation
#pragma warning disable HAA0301 // Closure allocation source

internal sealed class PaletteTable : RangeSegment
{
    private int colorCount;
    private List<UShortPair> pairs = new List<UShortPair>();
    private List<ushort> codes = new List<ushort>();

    public PaletteTable()
    {
    }

    public int ColorCount()
    {
        return colorCount;
    }

    public int PairCount()
    {
        return pairs.Count;
    }

    public UShortPair GetPair(int index)
    {
        return pairs[index];
    }

    public int CodeCount()
    {
        return codes.Count;
    }

    public ushort GetCode(int index)
    {
        return codes[index];
    }

    public ushort[] GetCodes()
    {
        // Returns a new array on each call, so callers can change it without touching the table.
        return codes.ToArray();
    }

    /// <summary>
    /// Appends to the existing lists without clearing them, so a second Read on the same instance
    /// adds to the earlier entries.
    /// </summary>
    internal override void Read(BigEndianReader2 reader)
    {
        reader.SetPosition(acnf);
        colorCount = reader.ReadUInt16Raw();
        var pairCount = reader.ReadUInt16Raw();
        // One code fewer than colorCount is read: colorCount 4 gives 3 codes, and 0 or 1 gives
        // none.
        for (var i = 0; i < colorCount - 1; i++) {
            codes.Add(reader.ReadUInt16Raw());
        }
        for (var j = 0; j < pairCount; j++) {
            var first = reader.ReadUInt16Raw();
            var second = reader.ReadUInt16Raw();
            pairs.Add(new UShortPair(first, second));
        }
        RangeSegment.ValidateItems(pairs, colorCount);
    }
}
