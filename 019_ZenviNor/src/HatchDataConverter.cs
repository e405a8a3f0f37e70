/// <summary>
/// Converts between BufferedItems and ByteDataHolder. Item colours become Color3 values and come
/// back through ARGB, and three flag states map to the ChunkHeader2 exclusion bits.
/// </summary>
internal static class HatchDataConverter
{
    public static ByteDataHolder ToNative(BufferedItems filter)
    {
        // A null filter or a null item array gives null rather than an empty holder.
        if (filter == null || filter.GetItems() == null)
        {
            return null;
        }

        var flags = new ByteDataHolder();

        flags.SetDataBytes(new Color3[filter.GetItems().Length]);
        for (var i = 0; i < filter.GetItems().Length; i++)
        {
            var attribute = filter.GetItems()[i];
            flags.GetDataBytes()[i] = new Color3(attribute.fgmu(), attribute.fgmv(), attribute.fgmw(), attribute.fgmx());
        }

        // The locked state sets ExcludeHidden, flag bit 2 sets ExcludeTrueColor and bit 4 sets
        // ExcludePrinting. For example, flags 6 on an unlocked filter set only the last two.
        if (filter.IsLocked())
        {
            flags.SetHeader(flags.GetHeader() | ChunkHeader2.ExcludeHidden);
        }

        if ((filter.GetFlags() & 2) == 2)
        {
            flags.SetHeader(flags.GetHeader() | ChunkHeader2.ExcludeTrueColor);
        }

        if ((filter.GetFlags() & 4) == 4)
        {
            flags.SetHeader(flags.GetHeader() | ChunkHeader2.ExcludePrinting);
        }

        return flags;
    }

    public static BufferedItems FromNative(ByteDataHolder flags)
    {
        if (flags == null || flags.GetDataBytes() == null)
        {
            return null;
        }

        var filter = new BufferedItems(flags.GetDataBytes().Length);

        for (var i = 0; i < flags.GetDataBytes().Length; i++)
        {
            filter.GetItems()[i] = Color2.fgne(flags.GetDataBytes()[i].ToArgb());
        }

        // ExcludeHidden maps back to flag bit 1. Bits are OR-ed onto whatever flags a new
        // BufferedItems starts with.
        if ((flags.GetHeader() & ChunkHeader2.ExcludeHidden) == ChunkHeader2.ExcludeHidden)
        {
            filter.SetFlags(filter.GetFlags() | 1);
        }

        if ((flags.GetHeader() & ChunkHeader2.ExcludeTrueColor) == ChunkHeader2.ExcludeTrueColor)
        {
            filter.SetFlags(filter.GetFlags() | 2);
        }

        if ((flags.GetHeader() & ChunkHeader2.ExcludePrinting) == ChunkHeader2.ExcludePrinting)
        {
            filter.SetFlags(filter.GetFlags() | 4);
        }

        return filter;
    }
}
