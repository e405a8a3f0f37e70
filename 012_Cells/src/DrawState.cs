/// <summary>
/// Keeps the drawing state for one SheetGraphic: byte settings, two packed ushort flag words and a
/// CellList of CellValue4 commands. Flags holds the kind in bits 0–3, the alignment in bits 4–7,
/// and single bits for frozen (0x100), shadowed (0x200), italic (0x400), underlined (0x800),
/// strikethrough (0x1000) and hidden (0x4000); ExtraFlags holds locked (bit 0) and pinned (bit 1).
/// ApplyStyleWith appends a command taken from Source and then rewrites the style bits. CopyFrom
/// copies another state's values and clones its commands into this one.
/// </summary>
internal sealed class DrawState
{
    [TrackedAttribute]
    internal SheetGraphic Source;
    internal byte Kind;
    internal byte Opacity;
    internal ushort Flags;
    internal ushort ExtraFlags;
    internal CellList Commands;
    internal byte Weight;
    internal byte Spacing;
    internal byte Offset;
    internal byte Thickness;
    internal bool IsDirty;

    public DrawState(SheetGraphic wbf)
    {
        Source = wbf;
        Commands = new CellList();
        // Opacity starts at 255, the largest byte value.
        Opacity = byte.MaxValue;
        // 528 is 0x0210, so a new state is shadowed, has alignment nibble 1 and kind 0.
        Flags = 528;
        ExtraFlags = 0;
    }

    public CellList GetCommands()
    {
        return Commands;
    }

    public void ApplyStyle(LayoutMode type, int cfIndex, ApplyMode rule)
    {
        ApplyStyleWith(type, cfIndex, rule, false, false);
    }

    internal void ApplyStyleWith(LayoutMode type, int cfIndex, ApplyMode rule, bool isBottom, bool isPercent)
    {
        ColumnInfo5 info = null;
        // Kind is cleared before the switch, so it is zero even when the method returns early.
        Kind = 0;
        switch (type)
        {
            case LayoutMode.CondFmt:
                // The type picks which of Source's three field lists cfIndex indexes.
                info = Source.PageFields()[cfIndex];
                break;
            case LayoutMode.ColorBar:
                info = Source.RowFields()[cfIndex];
                break;
            case LayoutMode.DataBar:
                info = Source.ColumnFields()[cfIndex];
                break;
            // IconSet and unknown types return before any flag is touched, so the style bits from
            // earlier calls stay as they were.
            case LayoutMode.IconSet:
                return;
            case LayoutMode.Filter:
                // Filter appends one entry with code 65534 whose list holds cfIndex; info stays
                // null, so no second entry is added below.
                CellValue4 filterEntry = new CellValue4();
                filterEntry.ktt(65534);
                filterEntry.ktq = new System.Collections.ArrayList();
                filterEntry.ktq.Add(cfIndex);
                Commands.azhu(filterEntry);
                break;
            default:
                return;
        }

        if (info != null)
        {
            // The field's operator value is cast to ushort and stored as the new command's code.
            var operType = info.brvp();
            CellValue4 entry = new CellValue4();
            entry.ktt((ushort)operType);
            Commands.azhu(entry);
        }

        // FValue clears shadowed and italic, AboveAverage only sets shadowed and leaves italic
        // alone, BelowAverage clears shadowed and sets italic, and any other rule changes neither
        // bit.
        switch (rule)
        {
            case ApplyMode.FValue:
                SetShadowed(false);
                SetItalic(false);
                break;
            case ApplyMode.AboveAverage:
                SetShadowed(true);
                break;
            case ApplyMode.BelowAverage:
                SetShadowed(false);
                SetItalic(true);
                break;
        }

        // Every path that gets this far overwrites underlined and strikethrough, so calling
        // through ApplyStyle clears both.
        SetUnderlined(isBottom);
        SetStrikethrough(isPercent);
    }

    /// <summary>
    /// Source is not copied, and cloned commands are appended after any commands this state already
    /// holds.
    /// </summary>
    internal void CopyFrom(DrawState src, CopyContext worksheet)
    {
        Kind = src.Kind;
        Opacity = src.Opacity;
        Flags = src.Flags;
        ExtraFlags = src.ExtraFlags;
        Weight = src.Weight;
        Spacing = src.Spacing;
        Offset = src.Offset;
        Thickness = src.Thickness;
        IsDirty = src.IsDirty;

        for (var i = 0; i < src.Commands.Count; i++)
        {
            CellValue4 entry = new CellValue4();
            // Each command is copied into a new CellValue4 through kts, so the two states do not
            // share entry objects.
            entry.kts(src.Commands[i]);
            Commands.azhu(entry);
        }
    }

    public bool IsShadowed()
    {
        // 512 is the shadowed bit 0x200.
        return (Flags & 512) != 0;
    }

    public void SetShadowed(bool value)
    {
        if (value)
            Flags |= 0x0200;
        else
            Flags &= 0xFDFF;
    }

    public bool IsItalic()
    {
        return (Flags & 0x0400) != 0;
    }

    public void SetItalic(bool value)
    {
        if (value)
            Flags |= 0x0400;
        else
            Flags &= 0xFBFF;
    }

    public bool IsUnderlined()
    {
        return (Flags & 0x0800) != 0;
    }

    public void SetUnderlined(bool value)
    {
        if (value)
            Flags |= 0x0800;
        else
            Flags &= 0xF7FF;
    }

    public bool IsStrikethrough()
    {
        return (Flags & 0x1000) != 0;
    }

    public void SetStrikethrough(bool value)
    {
        if (value)
            Flags |= 0x1000;
        else
            Flags &= 0xEFFF;
    }

    internal bool IsHidden()
    {
        return (Flags & 0x4000) != 0;
    }

    internal void SetHidden(bool value)
    {
        if (value)
            Flags |= 0x4000;
        else
            Flags &= 0xBFFF;
    }

    public LayoutMode GetKind()
    {
        return (LayoutMode)(Flags & 0xF);
    }

    public void SetKind(LayoutMode value)
    {
        // The low nibble is cleared before the new kind is ORed in; for example, Flags 0x0213 with
        // kind 2 becomes 0x0212.
        Flags = (ushort)(Flags & 0xFFF0);
        Flags = (ushort)(Flags | (byte)value);
    }

    public Alignment GetAlignment()
    {
        // Bits 4–7 are shifted down, so the default 0x0210 reads as alignment 1.
        return (Alignment)((Flags & 0xF0) >> 4);
    }

    public void SetAlignment(Alignment value)
    {
        Flags = (ushort)(Flags & 0xFF0F);
        // The value is shifted into bits 4–7 after those bits are cleared, and the other bits stay
        // unchanged.
        Flags = (ushort)((int)Flags | (int)value << 4);
    }

    public bool IsLocked()
    {
        return (ExtraFlags & 0x1) != 0;
    }

    public void SetLocked(bool value)
    {
        // Locked and pinned live in ExtraFlags, not in Flags, so they are not affected by the
        // Flags setters.
        if (value)
            ExtraFlags = (ushort)(ExtraFlags | 0x1);
        else
            ExtraFlags = (ushort)(ExtraFlags & 0xFFFE);
    }

    internal bool IsPinned()
    {
        return (ExtraFlags & 0x2) != 0;
    }

    internal void SetPinned(bool value)
    {
        if (value)
            ExtraFlags = (ushort)(ExtraFlags | 0x2);
        else
            ExtraFlags = (ushort)(ExtraFlags & 0xFFFD);
    }

    internal bool IsFrozen()
    {
        return (Flags & 0x0100) != 0;
    }

    internal void SetFrozen(bool value)
    {
        if (value)
            Flags |= 0x0100;
        else
            Flags &= 0xFEFF;
    }
}
