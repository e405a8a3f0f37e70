/*
 * SectionPropertyHandler takes one keyword at a time from a ByteBuffer3 reader and applies it to a
 * section. It writes the keyword's value into a SectionProperties map under a numeric key, into
 * the current TextColumn, or into the context object returned by efmz(). Plain keywords go through
 * TryApplyKeywordProperty, which picks candidates by name length and then compares strings.
 * Enum-valued keywords go through TryApplyEnumProperty, which tries a chain of parsers until one
 * of them recognises the name. The selected column is kept between calls, so a column-selecting
 * keyword decides where later column keywords write, until a reset clears it. ColumnListException
 * only carries a list of ListItemRecord values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ZenbeMex;
using ZenbeMex.Notes;

/// <summary>
/// Applies section keywords read by the parser to the properties of the current section.
/// </summary>
internal sealed class SectionPropertyHandler : ElementReaderBase
{
    /// <summary>
    /// The column that column-level keywords write to. It is null until a keyword selects a column
    /// or the first column is used by default, and ResetSectionProperties sets it back to null.
    /// </summary>
    private TextColumn currentColumn;
    /// <summary>
    /// Null when the context-only constructor was used; GetSectionProperties then looks the map up
    /// through the context on every call.
    /// </summary>
    private readonly SectionProperties sectionProperties;

    /// <summary>
    /// Without an explicit map, every write goes to the section properties reached through the
    /// context chain in GetSectionProperties.
    /// </summary>
    internal SectionPropertyHandler(ParserContext context) : base(context)
    {
    }

    internal SectionPropertyHandler(ParserContext context, SectionProperties properties) : base(context)
    {
        sectionProperties = properties;
    }

    /// <summary>
    /// Returns true only when the keyword was recognised and applied. It returns false when efmy()
    /// is true, when the reader yields no name, or when no case matches.
    /// </summary>
    protected override bool TryApplyKeywordProperty(ByteBuffer3 reader)
    {
        // When efmy() is true, the method returns false without reading a keyword name from the
        // reader.
        if (efmy())
            return false;

        string name = reader.dzop();
        if (name == null)
            return false;

        // Switching on the length first limits the string comparisons to keywords of that length.
        // A name whose length has no case, such as 12, falls through to the final false.
        switch (name.Length)
        {
            case 4:
                if (name == StringTable2.Lookup(-2076635274))
                {
                    GetSectionProperties().SetValue(2090, reader.dzoz());
                    return true;
                }
                break;

            case 5:
                if (name == StringTable2.Lookup(-2076636097))
                {
                    GetSectionProperties().SetValue(2350, reader.dzoz());
                    return true;
                }
                if (name == StringTable2.Lookup(-2076636117))
                {
                    // Column keywords call EnsureCurrentColumn, so that without a prior selection
                    // they write to the first column.
                    EnsureCurrentColumn();
                    currentColumn.fiwt(reader.dzoz());
                    return true;
                }
                break;

            case 6:
                if (name == StringTable2.Lookup(-2076636497))
                {
                    // This keyword carries no value; it empties the section map and drops the
                    // selected column.
                    ResetSectionProperties();
                    return true;
                }
                if (name == StringTable2.Lookup(-2076636454))
                {
                    GetSectionProperties().SetValue(2370, reader.dzoz());
                    return true;
                }
                if (name == StringTable2.Lookup(-2076636459))
                {
                    EnsureCurrentColumn();
                    currentColumn.fiwu(reader.dzoz());
                    return true;
                }
                if (name == StringTable2.Lookup(-2076636480))
                {
                    GetSectionProperties().SetValue(2400, reader.dzoz());
                    return true;
                }
                if (name == StringTable2.Lookup(-2076636429))
                {
                    GetSectionProperties().SetValue(2190, reader.dzoz());
                    return true;
                }
                if (name == StringTable2.Lookup(-2076636434))
                {
                    // The reader value is 1-based, so subtracting one gives the column index: a
                    // value of 3 selects index 2. GetColumn grows the collection as needed, so a
                    // collection holding one column is extended to three.
                    GetSectionProperties().SetValue(2360, false);
                    currentColumn = GetColumn(reader.dzoz() - 1);
                    return true;
                }
                break;

            case 7:
                if (name == StringTable2.Lookup(-2076635731))
                {
                    GetSectionProperties().SetValue(2080, reader.dzoz());
                    return true;
                }
                if (name == StringTable2.Lookup(-2076635681))
                {
                    GetSectionProperties().SetValue(2260, reader.dzoz());
                    return true;
                }
                if (name == StringTable2.Lookup(-2076635703))
                {
                    GetSectionProperties().SetValue(2270, reader.dzoz());
                    return true;
                }
                if (name == StringTable2.Lookup(-2076635653))
                {
                    // The converted value goes to the context object and is not stored in the
                    // section map.
                    efmz().cyse(NumberFormatter3.dxgn(reader.dzoz()));
                    return true;
                }
                if (name == StringTable2.Lookup(-2076635659))
                {
                    efmz().cysd(PropertyHelper.angr(reader.dzoz()));
                    return true;
                }
                break;

            case 8:
                if (name == StringTable2.Lookup(-2076635879))
                {
                    GetSectionProperties().SetValue(2450, false);
                    return true;
                }
                if (name == StringTable2.Lookup(-2076635894))
                {
                    GetSectionProperties().SetValue(2450, true);
                    return true;
                }
                if (name == StringTable2.Lookup(-2076635845))
                {
                    GetSectionProperties().SetValue(2070, reader.dzoz());
                    return true;
                }
                if (name == StringTable2.Lookup(-2076635852))
                {
                    GetSectionProperties().SetValue(2120, reader.dzoz());
                    return true;
                }
                if (name == StringTable2.Lookup(-2076635867))
                {
                    GetSectionProperties().SetValue(2320, reader.dzoz());
                    return true;
                }
                if (name == StringTable2.Lookup(-2076635818))
                {
                    GetSectionProperties().SetValue(2330, reader.dzoz());
                    return true;
                }
                if (name == StringTable2.Lookup(-2076635833))
                {
                    GetSectionProperties().SetValue(2040, true);
                    return true;
                }
                if (name == StringTable2.Lookup(-2076635792))
                {
                    // These four keywords pass the section map together with a numeric key to the
                    // context object. Each keyword differs only in the key it passes: 2140, 2160,
                    // 2130 or 2150.
                    efmz().cysd((PropertyMap)GetSectionProperties(), 2140);
                    return true;
                }
                if (name == StringTable2.Lookup(-2076635807))
                {
                    efmz().cysd((PropertyMap)GetSectionProperties(), 2160);
                    return true;
                }
                if (name == StringTable2.Lookup(-2076635758))
                {
                    efmz().cysd((PropertyMap)GetSectionProperties(), 2130);
                    return true;
                }
                if (name == StringTable2.Lookup(-2076635773))
                {
                    efmz().cysd((PropertyMap)GetSectionProperties(), 2150);
                    return true;
                }
                if (name == StringTable2.Lookup(-2076635716))
                {
                    // Removes key 2050 from the map instead of storing false. The keyword that
                    // stores true under the same key is in the length-11 group.
                    GetSectionProperties().Remove(2050);
                    return true;
                }
                break;

            case 9:
                if (name == StringTable2.Lookup(-2076636019))
                {
                    GetSectionProperties().SetValue(2280, reader.dzoz());
                    return true;
                }
                if (name == StringTable2.Lookup(-2076635971))
                {
                    GetSectionProperties().SetValue(2290, reader.dzoz());
                    return true;
                }
                if (name == StringTable2.Lookup(-2076635987))
                {
                    GetSectionProperties().SetValue(2250, reader.dzoz());
                    return true;
                }
                if (name == StringTable2.Lookup(-2076635939))
                {
                    GetSectionProperties().SetValue(2300, reader.dzoz());
                    return true;
                }
                if (name == StringTable2.Lookup(-2076635955))
                {
                    GetSectionProperties().SetValue(2310, reader.dzoz());
                    return true;
                }
                if (name == StringTable2.Lookup(-2076635907))
                {
                    GetSectionProperties().SetValue(2100, false);
                    return true;
                }
                break;

            case 10:
                if (name == StringTable2.Lookup(-2076635923))
                {
                    GetSectionProperties().SetValue(2312, reader.dzoz());
                    return true;
                }
                if (name == StringTable2.Lookup(-2076635364))
                {
                    GetSectionProperties().SetValue(2520, reader.dzoz());
                    return true;
                }
                if (name == StringTable2.Lookup(-2076635389))
                {
                    GetSectionProperties().SetValue(2200, reader.dzoz());
                    return true;
                }
                if (name == StringTable2.Lookup(-2076635342))
                {
                    // The integer read from the reader is cast straight to TextDirection before it
                    // is stored.
                    GetSectionProperties().SetValue(2440, (TextDirection)reader.dzoz());
                    return true;
                }
                if (name == StringTable2.Lookup(-2076635359))
                {
                    GetSectionProperties().SetValue(2410, true);
                    return true;
                }
                if (name == StringTable2.Lookup(-2076635312))
                {
                    GetSectionProperties().SetValue(2210, Orientation.Landscape);
                    return true;
                }
                if (name == StringTable2.Lookup(-2076635321))
                {
                    // The reader value is a bit set, which ApplyPageBorderOptions splits into
                    // separate properties.
                    ApplyPageBorderOptions(reader.dzoz());
                    return true;
                }
                break;

            case 11:
                if (name == StringTable2.Lookup(-2076636121))
                {
                    GetSectionProperties().SetValue(2060, true);
                    return true;
                }
                if (name == StringTable2.Lookup(-2076636075))
                {
                    GetSectionProperties().SetValue(2180, reader.dzoz());
                    return true;
                }
                if (name == StringTable2.Lookup(-2076636037))
                {
                    GetSectionProperties().SetValue(2050, true);
                    return true;
                }
                if (name == StringTable2.Lookup(-2076636055))
                {
                    GetSectionProperties().SetValue(2620, reader.dzoz());
                    return true;
                }
                if (name == StringTable2.Lookup(-2076636001))
                {
                    GetSectionProperties().SetValue(2420, reader.dzoz());
                    return true;
                }
                break;

            case 13:
                if (name == StringTable2.Lookup(-2076635673))
                {
                    GetSectionProperties().SetValue(2390, true);
                    return true;
                }
                if (name == StringTable2.Lookup(-2076636149))
                {
                    GetSectionProperties().SetValue(2170, reader.dzoz());
                    return true;
                }
                break;
        }

        return false;
    }

    /// <summary>
    /// Each ExtensionIdParser function returns int.MinValue when the name is not one of its values,
    /// and the first parser that returns something else wins. The storage key depends on which
    /// parser matched, not on the enum type. For example, FootnoteNumberingRule values go to 2510
    /// or 2610, and NumberStyle values go to 2010, 2530 or 2630. The name is read again with
    /// reader.dzop() before each attempt.
    /// </summary>
    protected override bool TryApplyEnumProperty(ByteBuffer3 reader)
    {
        int v = ExtensionIdParser.durk(reader.dzop());
        if (v != int.MinValue)
        {
            GetSectionProperties().SetValue(2030, (SectionStart)v);
            return true;
        }

        v = ExtensionIdParser.durl(reader.dzop());
        if (v != int.MinValue)
        {
            GetSectionProperties().SetValue(2110, (LineNumberRestartMode)v);
            return true;
        }

        v = ExtensionIdParser.durm(reader.dzop());
        if (v != int.MinValue)
        {
            GetSectionProperties().SetValue(2010, (NumberStyle)v);
            return true;
        }

        v = ExtensionIdParser.durn(reader.dzop());
        if (v != int.MinValue)
        {
            GetSectionProperties().SetValue(2340, (PageVerticalAlignment)v);
            return true;
        }

        v = ExtensionIdParser.duro(reader.dzop());
        if (v != int.MinValue)
        {
            GetSectionProperties().SetValue(2020, (ChapterPageSeparator)v);
            return true;
        }

        v = ExtensionIdParser.durp(reader.dzop());
        if (v != int.MinValue)
        {
            GetSectionProperties().SetValue(2500, (FootnotePosition)v);
            return true;
        }

        v = ExtensionIdParser.durq(reader.dzop());
        if (v != int.MinValue)
        {
            GetSectionProperties().SetValue(2510, (FootnoteNumberingRule)v);
            return true;
        }

        v = ExtensionIdParser.durr(reader.dzop());
        if (v != int.MinValue)
        {
            GetSectionProperties().SetValue(2610, (FootnoteNumberingRule)v);
            return true;
        }

        v = ExtensionIdParser.durs(reader.dzop());
        if (v != int.MinValue)
        {
            GetSectionProperties().SetValue(2530, (NumberStyle)v);
            return true;
        }

        v = ExtensionIdParser.durt(reader.dzop());
        if (v != int.MinValue)
        {
            GetSectionProperties().SetValue(2630, (NumberStyle)v);
            return true;
        }

        v = ExtensionIdParser.duru(reader.dzop());
        if (v != int.MinValue)
        {
            GetSectionProperties().SetValue(2430, (SectionLayoutMode)v);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Clears the section properties, hands them to the context and forgets the current column.
    /// </summary>
    private void ResetSectionProperties()
    {
        // The map is emptied before it is passed to the context, so the context receives the
        // already cleared map.
        GetSectionProperties().Clear();
        efmz().cysd(GetSectionProperties());

        // Dropping the reference stops later column keywords from writing into a column that was
        // held by the map before it was cleared.
        currentColumn = null;
    }

    /// <summary>
    /// Sets the section page borders properties.
    /// </summary>
    /// <param name="flags">The section page borders flags.</param>
    private void ApplyPageBorderOptions(int flags)
    {
        // Each bit is tested on its own. Bits 0x1 and 0x2 both write key 2220, so when both are
        // set OtherPages overwrites FirstPage. For example, flags 0x23 leave 2220 as OtherPages
        // and set 2240 to PageEdge, and 2230 is untouched. Bits 0x4 and 0x10 are not tested, and
        // flags 0 change nothing.
        if ((flags & 0x1) != 0)
            GetSectionProperties().SetValue(2220, PageBorderAppliesTo.FirstPage);

        if ((flags & 0x2) != 0)
            GetSectionProperties().SetValue(2220, PageBorderAppliesTo.OtherPages);

        if ((flags & 8) != 0)
            GetSectionProperties().SetValue(2230, false);

        if ((flags & 0x20) != 0)
            GetSectionProperties().SetValue(2240, PageBorderDistanceFrom.PageEdge);
    }

    private ColumnCollection GetColumns()
    {
        // The column collection is created lazily and stored under key 2380. If that key holds an
        // object of another type, the as cast returns null.
        object v = GetSectionProperties().GetValue(2380);
        if (v == null)
        {
            v = new ColumnCollection();
            GetSectionProperties().SetValue(2380, v);
        }

        return v as ColumnCollection;
    }

    /// <summary>
    /// Adds empty columns until the index exists, then returns that column. For example, with one
    /// column and index 2, two columns are added and the third is returned.
    /// </summary>
    private TextColumn GetColumn(int index)
    {
        ColumnCollection c = GetColumns();
        while (c.GetColumnCount() <= index)
            c.AddColumn(new TextColumn());

        return c[index];
    }

    /// <summary>
    /// Takes the first column as the current one if no column is selected yet.
    /// </summary>
    private void EnsureCurrentColumn()
    {
        // Only fills in the first column when nothing is selected; an earlier selection is kept.
        if (currentColumn == null)
            currentColumn = GetColumn(0);
    }

    /// <summary>
    /// When no map was given to the constructor, the result is looked up through the context on
    /// every call, so it follows whatever the context holds at that moment.
    /// </summary>
    private SectionProperties GetSectionProperties()
    {
        if (sectionProperties == null)
            return efmz().cysq().bhnv().cxee();

        return sectionProperties;
    }
}

/// <summary>
/// Represents an exception that carries a list of items read from a layout section.
/// </summary>
internal sealed class ColumnListException : ApplicationException
{
    /// <summary>
    /// Stores the given list reference as it is, and GetColumns returns that same reference.
    /// </summary>
    internal ColumnListException(List<ListItemRecord> items)
    {
        columns = items;
    }

    internal List<ListItemRecord> GetColumns()
    {
        return columns;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<ListItemRecord> columns;
}
