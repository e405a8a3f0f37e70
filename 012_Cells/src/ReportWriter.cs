/*
 * Writes a workbook's document properties through a MarkupWriter. WriteReport emits an opening
 * sequence of fixed pooled strings plus one value from the builder, then either a summary section
 * or a detail section, then closing calls. The writer is kept in a field so WriteProperty can use
 * it without a parameter.
 */
using System;
using System.Data;

internal sealed class ReportWriter
{
    [Tracked]
    private ReportDataBuilder builder;
    [Tracked]
    private Workbook workbook;
    [Tracked]
    private MarkupWriter writer;

    internal ReportWriter(ReportDataBuilder builder)
    {
        this.builder = builder;
        // The workbook is read from the builder once, here. Replacing builder.workbook later does
        // not affect this writer.
        this.workbook = builder.workbook;
    }

    internal void WriteReport(MarkupWriter writer, bool summaryOnly)
    {
        // Storing the writer here matters because WriteProperty reads only the field. WriteSummary
        // and WriteDetails also assign it, so they work when called directly.
        this.writer = writer;
        writer.thi();
        writer.thj(StringPool.Lookup(-187930715));
        writer.thg(StringPool.Lookup(-187696177), StringPool.Lookup(-187949949), null, StringPool.Lookup(-187930336));
        writer.thg(StringPool.Lookup(-187696177), StringPool.Lookup(-187930425), null, StringPool.Lookup(-187826618));
        writer.thg(StringPool.Lookup(-187696177), StringPool.Lookup(-187930421), null, StringPool.Lookup(-187705699));
        writer.thg(StringPool.Lookup(-187696177), StringPool.Lookup(-187815912), null, StringPool.Lookup(-187930414));
        writer.thg(StringPool.Lookup(-187696177), StringPool.Lookup(-187930112), null, StringPool.Lookup(-187930102));
        // This is the only value in the opening sequence that comes from the builder and not from
        // the string pool.
        writer.thg(StringPool.Lookup(-187949949), StringPool.Lookup(-187814922), null, this.builder.blto);
        if (summaryOnly)
        {
            // The closing thh and parameterless thj below run after either branch, matching the
            // thj and thi issued at the start.
            this.WriteSummary(writer);
        }
        else
        {
            this.WriteDetails(writer);
        }
        writer.thh();
        writer.thj();
    }

    /// <summary>
    /// Writes the same section start as WriteDetails but only the TextThirteen value, which is
    /// skipped when NameHelper.amkg returns true for it.
    /// </summary>
    internal void WriteSummary(MarkupWriter writer)
    {
        this.writer = writer;
        this.writer.thj(StringPool.Lookup(-187930690));
        DocumentProperties2 properties = this.workbook.GetStyles();
        if(!NameHelper.amkg(properties.TextThirteen()))
        {
            this.writer.thj(StringPool.Lookup(-187930744), properties.TextThirteen());
        }
        this.writer.thh();
    }

    /// <summary>
    /// Six text properties are each written only when amkg returns false for them. Three dates are
    /// written only when bvst confirms their pooled name, and are formatted by FormatUtcTimestamp.
    /// Every item from GetDocumentInfo is then written in index order.
    /// </summary>
    internal void WriteDetails(MarkupWriter writer)
    {
        this.writer = writer;
        this.writer.thj(StringPool.Lookup(-187930690));
        DocumentProperties2 properties = this.workbook.GetStyles();
        if (!NameHelper.amkg(properties.TextThirteen()))
        {
            this.writer.thj(StringPool.Lookup(-187930744), properties.TextThirteen());
        }
        if (!NameHelper.amkg(properties.TextTwo()))
        {
            this.writer.thj(StringPool.Lookup(-187936892), properties.TextTwo());
        }
        if (!NameHelper.amkg(properties.TextFifteen()))
        {
            this.writer.thj(StringPool.Lookup(-187851130), properties.TextFifteen());
        }
        if (!NameHelper.amkg(properties.TextTen()))
        {
            this.writer.thj(StringPool.Lookup(-187936871), properties.TextTen());
        }
        if (!NameHelper.amkg(properties.TextSeventeen()))
        {
            this.writer.thj(StringPool.Lookup(-187813978), properties.TextSeventeen());
        }
        if (!NameHelper.amkg(properties.TextFour()))
        {
            this.writer.thj(StringPool.Lookup(-187854493), properties.TextFour());
        }
        if (properties.bvst(StringPool.Lookup(-187937174)))
        {
            this.writer.thj(StringPool.Lookup(-187937211), FormatHelper.FormatUtcTimestamp(properties.DateTwo()));
        }
        if (properties.bvst(StringPool.Lookup(-187937188)))
        {
            this.writer.thj(StringPool.Lookup(-187814010), FormatHelper.FormatUtcTimestamp(properties.DateSix()));
        }
        if (properties.bvst(StringPool.Lookup(-187937240)))
        {
            this.writer.thj(StringPool.Lookup(-187937222), FormatHelper.FormatUtcTimestamp(properties.DateFour()));
        }
        CellMap items = this.workbook.GetDocumentInfo();
        for (int i = 0; i < items.Count; i++)
        {
            NoteItem item = items.bvss(i);
            string name = item.GetName();
            // Items with either of these two names are written as a single thj call with a
            // prefixed name and their ToString text. All other items go through WriteProperty.
            if (name == StringPool.Lookup(-187936816) || name == StringPool.Lookup(-187936855))
            {
                this.writer.thj(StringPool.Lookup(-187937264) + item.GetName(), item.ToString());
            }
            else
            {
                this.WriteProperty(item);
            }
        }
        this.writer.thh();
    }

    /// <summary>
    /// The item's type decides the type label and the value text. vpd and vpe share one label and
    /// use ToString. vpb picks one of two pooled strings from its bool. vpc formats its DateTime
    /// with a pooled format. Any other type writes no label. The casts throw InvalidCastException
    /// if GetValue returns a different type.
    /// </summary>
    private void WriteProperty(NoteItem item)
    {
        this.writer.thj(StringPool.Lookup(-187937052));
        this.writer.thh(StringPool.Lookup(-187937028), item.GetName());
        string typeName = null;
        string valueText = null;
        switch (item.GetItemType())
        {
        case ItemKind5.vpd:
        case ItemKind5.vpe:
            typeName = StringPool.Lookup(-187816308);
            valueText = item.ToString();
            break;

        case ItemKind5.vpb:
            typeName = StringPool.Lookup(-187811481);
            valueText = (bool)item.GetValue() ? StringPool.Lookup(-187809282) : StringPool.Lookup(-187809341);
            break;

        case ItemKind5.vpc:
            typeName = StringPool.Lookup(-187814521);
            valueText = ((DateTime)item.GetValue()).ToString(StringPool.Lookup(-187937076));
            break;

        default:
            valueText = item.ToString();
            break;
        }
        if (typeName != null)
        {
            this.writer.thh(StringPool.Lookup(-187937120), typeName);
        }
        // The value is written after the optional type label, and the final thh closes the
        // property started by the thj call at the top.
        this.writer.thh(valueText);
        this.writer.thh();
    }
}
