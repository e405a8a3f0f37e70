/// <summary>
/// Reads a versioned table of per-item adjustments from a binary stream and adds those adjustments
/// to item coordinates. ReadFrom parses the header at the current stream position and returns null
/// unless the version is 1.0. It then seeks to offsets relative to the header start to read a score
/// table and up to two optional index maps. ApplyTo adds the first delta to each primary item's X
/// and the second delta to its Y and to each tail value. Each delta is found by turning an item
/// index into an outer and inner index, using the matching map if one is present.
/// </summary>
internal sealed class DeltaTable
{
    private DeltaTable()
    {
    }

    public static DeltaTable ReadFrom(BinaryInput input)
    {
        DeltaTable table = new DeltaTable();
        // Every offset in the header counts from this start position, so it is captured before any
        // header field is read.
        long position = input.fkqg.Position;
        ushort majorVersion = input.emrf();
        ushort minorVersion = input.emrf();
        if (majorVersion != 1 || minorVersion != 0)
        {
            return null;
        }
        uint storeOffset = input.emrd();
        uint firstMapOffset = input.emrd();
        uint secondMapOffset = input.emrd();
        // Two more 32-bit header fields are read only to advance the stream and are not stored.
        input.emrd();
        input.emrd();
        input.fkqg.Position = position + storeOffset;
        table.scoreTable = ScoreTable.Read(input);
        // A zero offset means the map is absent. The matching field then stays null, and lookups
        // fall back to the plain item index.
        if (firstMapOffset > 0U)
        {
            input.fkqg.Position = position + firstMapOffset;
            table.firstOffsets = OffsetTable.Read(input);
        }
        if (secondMapOffset > 0U)
        {
            input.fkqg.Position = position + secondMapOffset;
            table.secondOffsets = OffsetTable.Read(input);
        }
        return table;
    }

    public void ApplyTo(ItemTable items, EvalContext context)
    {
        for (int i = 0; i < items.primaryItems.Length; i++)
        {
            short x = FormatHelpers.AddRoundedShort(items.primaryItems[i].X, GetFirstDelta(i, context));
            short y = FormatHelpers.AddRoundedShort(items.primaryItems[i].Y, GetSecondDelta(i, context));
            items.primaryItems[i] = new ShortPair(x, y);
        }
        for (int j = 0; j < items.tailValues.Length; j++)
        {
            // Tail values continue the index sequence after the primary items. With 4 primary
            // items, tail value 0 uses index 4, and only the second map applies to it.
            int index = items.primaryItems.Length + j;
            double delta = GetSecondDelta(index, context);
            items.tailValues[j] = FormatHelpers.AddRounded(items.tailValues[j], delta);
        }
    }

    private double GetFirstDelta(int index, EvalContext context)
    {
        ushort outer;
        ushort inner;
        if (firstOffsets != null)
        {
            outer = firstOffsets.GetSecondValue(index);
            inner = firstOffsets.GetFirstValue(index);
        }
        else
        {
            // Without a map, index i is looked up as outer i and inner 0. The cast to ushort wraps
            // any index above 65535.
            outer = (ushort)index;
            inner = 0;
        }
        return scoreTable.Evaluate(outer, inner, context);
    }

    private double GetSecondDelta(int index, EvalContext context)
    {
        ushort outer;
        ushort inner;
        if (secondOffsets != null)
        {
            outer = secondOffsets.GetSecondValue(index);
            inner = secondOffsets.GetFirstValue(index);
        }
        else
        {
            outer = (ushort)index;
            inner = 0;
        }
        return scoreTable.Evaluate(outer, inner, context);
    }

    private ScoreTable scoreTable;

    private OffsetTable firstOffsets;

    private OffsetTable secondOffsets;
}
