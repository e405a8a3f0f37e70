/*
 * Writes a section's column layout as markup: settings are parsed from the section's properties,
 * or from its column balance object when present, into one ColumnInfo2, then an outer element
 * carrying the NoColumnBalance choice wraps the columns element and one child per column.
 * Unsupported properties produce formatting-loss warnings instead of output.
 */
using ZenbeMex;
using ZenbeMex.XAttr;
internal sealed class SectionColumnsWriter
{
    [xzi] private readonly OdtWriter writer;
    private bool isWritingColumns;

    /// <summary>
    /// Replaced by each ParseColumnSettings call, so WriteColumns writes whatever settings were
    /// parsed last.
    /// </summary>
    private ColumnInfo2 columnInfo;

    internal SectionColumnsWriter(OdtWriter writer)
    {
        this.writer = writer;
    }

    internal void WriteSection(Section section)
    {
        MarkupWriter markup = writer.GetContentWriter();
        ParseColumnSettings((PropertyCollection)section.fimt());
        // The second parse replaces the first result entirely rather than merging with it.
        if (columnInfo.dnbu != null)
        {
            ParseColumnSettings(columnInfo.dnbu.clsr());
        }
        // After parsing, dnbn is at least 2 because the dnbq value and the balance value are each
        // counted, so the outer element is written for every section.
        if (columnInfo.dnbn > 0)
        {
            markup.brdo(StringTable.cgza(1247338911));
            markup.eycp(StringTable.cgza(1247325756), columnInfo.dnbt);
            WriteColumns();
            markup.brdp(StringTable.cgza(1247338911));
        }
    }

    internal void WriteColumns()
    {
        isWritingColumns = true;
        MarkupWriter markup = writer.GetContentWriter();
        TextColumnCollection columns = columnInfo.dnbp;
        markup.brdo(StringTable.cgza(1247325719));
        markup.eycp(StringTable.cgza(1247325691), columnInfo.dnbo.ToString());
        // The shared dnbq value is written when there are no explicit columns or dnbs is set.
        if (columns == null || columns.GetCount() == 0 || columnInfo.dnbs)
        {
            markup.eycp(StringTable.cgza(1247325677), columnInfo.dnbq);
        }
        if (columnInfo.dnbr)
        {
            markup.brds(StringTable.cgza(1247343980));
        }
        if (columns != null)
        {
            for (int i = 0; i < columnInfo.dnbp.GetCount(); i++)
            {
                WriteColumn(columnInfo.dnbp[i], i);
            }
        }
        markup.brdp(StringTable.cgza(1247325719));
        isWritingColumns = false;
    }

    /// <summary>
    /// Each column's fjdt grows by half the previous column's fjdu before it and half its own fjdu
    /// after it, with nothing outside the first and last. Example: fjdt 3000 and 4000 with fjdu 720
    /// on the first give 3360 and 4360; a non-positive width writes an empty string.
    /// </summary>
    private void WriteColumn(TextColumn column, int index)
    {
        int startSpacing = 0;
        int endSpacing = 0;
        if (index > 0)
        {
            startSpacing = columnInfo.dnbp[index - 1].fjdu() / 2;
        }
        if (index < columnInfo.dnbp.GetCount() - 1)
        {
            endSpacing = column.fjdu() / 2;
        }
        int width = column.fjdt() + startSpacing + endSpacing;
        writer.GetContentWriter().eycm(StringTable.cgza(1247344062), new object[]
        {
            StringTable.cgza(1247344035),
            (width <= 0) ? string.Empty : string.Format(StringTable.cgza(1247325649), width),
            StringTable.cgza(1247325646),
            FormatSpacing(startSpacing),
            StringTable.cgza(1247325616),
            FormatSpacing(endSpacing)
        });
    }

    /// <summary>
    /// Zero gives null instead of a formatted zero.
    /// </summary>
    private string FormatSpacing(int twips)
    {
        if (twips == 0)
        {
            return null;
        }
        return writer.FormatTwips(twips);
    }

    /// <summary>
    /// Every non-null property adds one to dnbn unless its key hits the default branch; warned keys
    /// count but are not stored. Values are cast directly, so one of the wrong type throws
    /// InvalidCastException.
    /// </summary>
    internal ColumnInfo2 ParseColumnSettings(PropertyCollection properties)
    {
        columnInfo = new ColumnInfo2();
        columnInfo.dnbs = false;
        for (int i = 0; i < properties.bedi(); i++)
        {
            int key = properties.bedq(i);
            object value = properties.bedp(i);
            if (value != null)
            {
                columnInfo.dnbn++;
                switch (key)
                {
                case 2350:
                    columnInfo.dnbo = (int)value;
                    break;
                case 2380:
                    columnInfo.dnbp = (TextColumnCollection)value;
                    break;
                case 2370:
                    columnInfo.dnbq = writer.FormatTwips((int)value);
                    break;
                case 2360:
                    columnInfo.dnbs = (bool)value;
                    break;
                case 2060:
                    columnInfo.dnbr = (bool)value;
                    break;
                case 10010:
                    columnInfo.dnbu = (ColumnBalance)value;
                    break;
                case 2250:
                    writer.WarnFormattingLoss(key, StringTable.cgza(1247021916), false, true);
                    break;
                case 2020:
                case 2070:
                case 2080:
                case 2090:
                case 2100:
                case 2170:
                case 2190:
                case 2220:
                case 2230:
                case 2312:
                case 2340:
                case 2410:
                case 2420:
                case 2430:
                case 2600:
                case 2610:
                case 2620:
                case 2630:
                    writer.WarnFormattingLoss(key, StringTable.cgza(1247021916), true, false);
                    break;
                default:
                    columnInfo.dnbn--;
                    break;
                }
            }
        }
        // A missing dnbq falls back to PageSetup2's default for key 2370 and counts as a setting.
        if (columnInfo.dnbq == null)
        {
            columnInfo.dnbq = writer.FormatTwips((int)PageSetup2.GetDefaultSetting(2370));
            columnInfo.dnbn++;
        }
        columnInfo.dnbt = ((!writer.GetDocument().CompatibilityOptions.NoColumnBalance) ? StringTable.cgza(1247031870) : StringTable.cgza(1247031850));
        columnInfo.dnbn++;
        return columnInfo;
    }
}
