/// <summary>
/// Holds a named record bound to one SheetGraphic, with a font name, a 16-bit flag word (starting
/// at 527) and a level, plus five CacheItemStore lists, each created with its own LayoutMode. The
/// second constructor also sets the name and builds runs from the graphic's Source mode. CopyFrom
/// copies the scalar fields, then copies each runs item into the graphic's existing field at the
/// same position, which needs AllFields to be at least as long. Items marked qev, cbfe or qew get
/// cbml(target, 65535) first when brtx.urv() holds. Data items go to the slot given by amok. Bold,
/// italic and strike items are re-added to the column, row and page field lists, and a negative
/// brvp() means the active field item. SetFlag clears the mask and then sets it when value is true.
/// For example, with flags 527, SetFlag(false, 1) gives 526.
/// </summary>
internal sealed class StyleRecord2
{
    [Tracked]
    internal SheetGraphic context;

    internal CacheItemStore runs;

    internal CacheItemStore dataRuns;

    internal CacheItemStore italicRuns;

    internal CacheItemStore boldRuns;

    internal CacheItemStore strikeRuns;

    internal string name;

    internal string fontName;

    internal ushort flags = 527;

    internal short level = 1;

    internal StyleRecord2(SheetGraphic graphic)
    {
        context = graphic;
        fontName = StringPool.Lookup(-187699550);
        runs = new CacheItemStore(context, LayoutMode.lett);
        boldRuns = new CacheItemStore(context, LayoutMode.qev);
        italicRuns = new CacheItemStore(context, LayoutMode.cbfe);
        dataRuns = new CacheItemStore(context, LayoutMode.byu);
        strikeRuns = new CacheItemStore(context, LayoutMode.qew);
    }

    internal StyleRecord2(SheetGraphic graphic, string recordName)
    {
        context = graphic;
        name = recordName;
        fontName = StringPool.Lookup(-187699550);
        runs = new CacheItemStore(context, context.Source);
        boldRuns = new CacheItemStore(context, LayoutMode.qev);
        italicRuns = new CacheItemStore(context, LayoutMode.cbfe);
        dataRuns = new CacheItemStore(context, LayoutMode.byu);
        strikeRuns = new CacheItemStore(context, LayoutMode.qew);
    }

    internal void CopyFrom(StyleRecord2 source, CopyContext copyContext)
    {
        name = source.name;
        fontName = source.fontName;
        flags = source.flags;
        level = source.level;
        int num = 0;
        int num2 = 0;
        foreach (ColumnInfo5 item in source.runs.cbmh)
        {
            ColumnInfo5 target = context.AllFields()[num];
            if (item.brtx.urv())
            {
                if (item.bruc == LayoutMode.qev || item.bruc == LayoutMode.cbfe || item.bruc == LayoutMode.qew)
                {
                    CacheItemStore.cbml(target, 65535);
                }
            }
            target.brva(item, copyContext);
            num++;
        }
        foreach (ColumnInfo5 item2 in source.dataRuns.cbmh)
        {
            num2 = context.amok(LayoutMode.byu, item2.brvp());
            context.DataFields()[num2].brva(item2, copyContext);
        }
        if (context.ActiveFieldItem() != null)
        {
            context.ampj(context.ActiveFieldItem());
        }
        foreach (ColumnInfo5 item3 in source.boldRuns.cbmh)
        {
            ColumnInfo5 field = ((item3.brvp() < 0) ? context.ActiveFieldItem() : runs[item3.brvp()]);
            field.bruc = LayoutMode.qev;
            context.ColumnFields().cbmh.Add(field);
        }
        foreach (ColumnInfo5 item4 in source.italicRuns.cbmh)
        {
            ColumnInfo5 field2 = ((item4.brvp() < 0) ? context.ActiveFieldItem() : runs[item4.brvp()]);
            field2.bruc = LayoutMode.cbfe;
            context.RowFields().cbmh.Add(field2);
        }
        foreach (ColumnInfo5 item5 in source.strikeRuns.cbmh)
        {
            ColumnInfo5 field3 = ((item5.brvp() < 0) ? context.ActiveFieldItem() : runs[item5.brvp()]);
            field3.bruc = LayoutMode.qew;
            context.PageFields().cbmh.Add(field3);
        }
    }

    internal void SetFlag(bool value, int flag)
    {
        flags= (ushort)( flags& ~flag);
        flags = (ushort)((ushort)flags | (ushort)(value ? flag : 0));
    }

    internal bool HasFlag(int flag)
    {
        return (flags & flag) != 0;
    }
}
