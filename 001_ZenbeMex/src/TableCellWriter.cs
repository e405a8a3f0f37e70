/*
 * Turns a cell property collection into calls on the writer's emitter. WriteCellProperties walks
 * the collection by index and writes merge, flag, integer, width, alignment and orientation values
 * as soon as it meets them. Border and shading values are only captured in the loop, then written
 * afterwards in a fixed key order, with missing ones replaced by defaults read from the same
 * collection. The inStyle flag selects different control words for several keys and adds two extra
 * borders.
 */
using ZenbeMex;
using ZenbeMex.Tables;
using ZenbeMex.XAttr;
using System;

/// <summary>
/// Writes table cell properties as rich text.
/// </summary>
internal sealed class TableCellWriter
{
    [LinkAttribute]
    private readonly RtfDocumentWriter4 writer;
    internal static bool enabled;

    /// <summary>
    /// Initializes a new instance of the TableCellWriter class.
    /// </summary>
    /// <param name="writer">The document writer.</param>
    internal TableCellWriter(RtfDocumentWriter4 writer)
    {
        // The writer is used for both the emitter and the save options, and is asked for them on
        // each call.
        this.writer = writer;
    }

    /// <summary>
    /// Writes the cell properties.
    /// </summary>
    /// <param name="properties">The cell properties.</param>
    internal void WriteCellProperties(CellProperties properties)
    {
        this.WriteCellProperties(properties, false);
    }

    /// <summary>
    /// Writes the cell properties.
    /// </summary>
    /// <param name="properties">The cell properties.</param>
    /// <param name="inStyle">Whether the properties belong to a style.</param>
    internal void WriteCellProperties(CellProperties properties, bool inStyle)
    {
        // Each border local keeps the last value seen for its key, and stays null when the key is
        // absent. WriteBorder then replaces null with the default for that key.
        int key;
        object value;
        int index;
        Border border3120 = null;
        Border border3140 = null;
        Border border3110 = null;
        Border border3130 = null;
        Border border3160 = null;
        Border border3150 = null;
        Border border3200 = null;
        Border border3210 = null;
        Shading shading = null;
        // The loop reads by position: bfvw() gives the count, and for each index bfwe gives the
        // key and bfwd the value.
        for (index = 0; index < properties.bfvw(); index++)
        {
            key = properties.bfwe(index);
            value = properties.bfwd(index);
            switch (key)
            {
                // Keys 3010 and 10010 are skipped, as is any key with no case, through the default
                // branch.
                case 3010:
                    continue;
                case 10010:
                    continue;
                case 3040:
                    // Each value is cast to the type its key expects, so a value of another type
                    // throws InvalidCastException here.
                    this.WriteMerge((CellMerge)value);
                    continue;
                case 3030:
                    this.WriteOtherMerge((CellMerge)value);
                    continue;
                case 3190:
                    this.GetEmitter().cbsk(StringTable2.Lookup(-2076622578), (bool)value);
                    continue;
                case 3180:
                    // This key writes the negation of its stored flag, while 3190 and 3220 write
                    // the flag as stored.
                    this.GetEmitter().cbsk(inStyle ? StringTable2.Lookup(-2076654905) : StringTable2.Lookup(-2076622411), !(bool)value);
                    continue;
                case 3220:
                    this.GetEmitter().cbsk(StringTable2.Lookup(-2076622395), (bool)value);
                    continue;
                case 3090:
                    // Each integer key writes two control words: the value with its name, then a
                    // second word with no argument. inStyle chooses the pair, for example the
                    // first pair in style mode and the second pair otherwise.
                    this.GetEmitter().cbsk(inStyle ? StringTable2.Lookup(-2076654857) : StringTable2.Lookup(-2076619139), (int)value);
                    this.GetEmitter().cbsk(inStyle ? StringTable2.Lookup(-2076654316) : StringTable2.Lookup(-2076654876));
                    continue;
                case 3100:
                    this.GetEmitter().cbsk(inStyle ? StringTable2.Lookup(-2076654273) : StringTable2.Lookup(-2076619111), (int)value);
                    this.GetEmitter().cbsk(inStyle ? StringTable2.Lookup(-2076654244) : StringTable2.Lookup(-2076654292));
                    continue;
                case 3070:
                    this.GetEmitter().cbsk(inStyle ? StringTable2.Lookup(-2076654265) : StringTable2.Lookup(-2076619225), (int)value);
                    this.GetEmitter().cbsk(inStyle ? StringTable2.Lookup(-2076654236) : StringTable2.Lookup(-2076654220));
                    continue;
                case 3080:
                    this.GetEmitter().cbsk(inStyle ? StringTable2.Lookup(-2076654193) : StringTable2.Lookup(-2076619131), (int)value);
                    this.GetEmitter().cbsk(inStyle ? StringTable2.Lookup(-2076654164) : StringTable2.Lookup(-2076654148));
                    continue;
                case 3020:
                    this.GetEmitter().cbsk(StringTable2.Lookup(-2076622427), StringTable2.Lookup(-2076622357), (PreferredWidth)value);
                    continue;
                case 3060:
                    this.GetEmitter().cbsk(StyleCodeWriter.cubx((CellVerticalAlignment)value, inStyle));
                    continue;
                case 3050:
                    this.GetEmitter().cbsk(StyleCodeWriter.cubx((TextOrientation)value));
                    continue;
                case 3120:
                    // Border keys only record their value here; output happens after the loop.
                    border3120 = (Border)value;
                    continue;
                case 3140:
                    border3140 = (Border)value;
                    continue;
                case 3110:
                    border3110 = (Border)value;
                    continue;
                case 3130:
                    border3130 = (Border)value;
                    continue;
                case 3160:
                    border3160 = (Border)value;
                    continue;
                case 3150:
                    border3150 = (Border)value;
                    continue;
                case 3200:
                    border3200 = (Border)value;
                    continue;
                case 3210:
                    border3210 = (Border)value;
                    continue;
                // 3170 is the only case that breaks out of the switch, so only shading reaches the
                // assignment below. Every other case continues to the next index.
                case 3170:
                    break;
                default:
                    continue;
            }

            shading = (Shading)value;
        }

        // Borders are written in this order no matter what order they appear in the collection.
        // 3200 and 3210 are written only in style mode, so outside a style they are captured but
        // never output.
        this.WriteBorder(border3120, (IItemAccessor)properties, 3120, inStyle);
        this.WriteBorder(border3140, (IItemAccessor)properties, 3140, inStyle);
        this.WriteBorder(border3110, (IItemAccessor)properties, 3110, inStyle);
        this.WriteBorder(border3130, (IItemAccessor)properties, 3130, inStyle);
        this.WriteBorder(border3160, (IItemAccessor)properties, 3160, inStyle);
        this.WriteBorder(border3150, (IItemAccessor)properties, 3150, inStyle);
        if (inStyle)
        {
            this.WriteBorder(border3200, (IItemAccessor)properties, 3200, inStyle);
            this.WriteBorder(border3210, (IItemAccessor)properties, 3210, inStyle);
        }

        // Shading comes last and, like the borders, falls back to a default when absent.
        this.WriteShading(shading, (IItemAccessor)properties, inStyle);
    }

    /// <summary>
    /// Writes a merge setting.
    /// </summary>
    /// <param name="merge">The merge value.</param>
    private void WriteMerge(CellMerge merge)
    {
        // Only First and Previous produce output; any other merge value writes nothing.
        switch (merge)
        {
            case CellMerge.First:
                this.GetEmitter().cbsk(StringTable2.Lookup(-2076619103));
                break;
            case CellMerge.Previous:
                this.GetEmitter().cbsk(StringTable2.Lookup(-2076619044));
                break;
        }
    }

    /// <summary>
    /// Writes the other merge setting.
    /// </summary>
    /// <param name="merge">The merge value.</param>
    private void WriteOtherMerge(CellMerge merge)
    {
        switch (merge)
        {
            case CellMerge.First:
                this.GetEmitter().cbsk(StringTable2.Lookup(-2076619255));
                break;
            case CellMerge.Previous:
                this.GetEmitter().cbsk(StringTable2.Lookup(-2076619205));
                break;
        }
    }

    /// <summary>
    /// Writes a cell border.
    /// </summary>
    /// <param name="border">The border, or null for the default.</param>
    /// <param name="defaults">The source of default values.</param>
    /// <param name="key">The border key.</param>
    /// <param name="inStyle">Whether the border belongs to a style.</param>
    private void WriteBorder(Border border, IItemAccessor defaults, int key, bool inStyle)
    {
        // A border is replaced by defaults.bezn(key) when it is null, when fcjx() is true, or when
        // it equals Border.fcjf. The result is dereferenced below, so the defaults must return a
        // Border for every key passed in.
        if (border == null || border.fcjx() || border.Equals(Border.fcjf))
        {
            border = (Border)defaults.bezn(key);
        }

        // With ExportCompactSize set, an invisible border writes nothing at all, not even its key
        // word.
        if (!border.IsVisible && this.writer.GetSaveOptions().ExportCompactSize)
        {
            return;
        }

        this.GetEmitter().cbsk(StyleCodeWriter.cubx(key, inStyle));
        // A visible border gets its details from BorderWriter. An invisible border outside a style
        // gets one extra word, and inside a style only the key word. For example, an invisible
        // border with compact export off and inStyle false writes the key word, then the extra
        // word.
        if (border.IsVisible)
        {
            BorderWriter.dmli(this.writer, border);
            return;
        }

        if (!inStyle)
        {
            this.GetEmitter().cbsk(StringTable2.Lookup(-2076618769));
        }
    }

    private void WriteShading(Shading shading, IItemAccessor defaults, bool inStyle)
    {
        if (shading == null || shading.fikh())
        {
            // The default uses key 3170, the same key the loop reads shading from.
            shading = (Shading)defaults.bezn(3170);
        }

        // Nothing is written unless fikp() is true. inStyle picks all three control-word names and
        // the texture code.
        if (shading.fikp())
        {
            ShadingWriter.bxzb(this.writer, shading, inStyle ? StringTable2.Lookup(-2076622526) : StringTable2.Lookup(-2076622067), inStyle ? StringTable2.Lookup(-2076622018) : StringTable2.Lookup(-2076622666), inStyle ? StringTable2.Lookup(-2076622045) : StringTable2.Lookup(-2076622681), StyleCodeWriter.cubx(shading.Texture, inStyle));
        }
    }

    private Emitter GetEmitter()
    {
        // The emitter is fetched from the writer on every call rather than stored.
        return this.writer.GetRtfWriter();
    }
}
