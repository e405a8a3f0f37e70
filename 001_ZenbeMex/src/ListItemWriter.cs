/*
 * Writes list paragraphs as list markup and tracks the currently open list by id and level, so
 * that consecutive items with the same id and level share one wrapper. ApplyMatched is the write
 * path that opens a new wrapper whenever the id or level changes, closing the previous one first.
 * ApplyUnmatched is the other write path: it writes the label text through the font applier,
 * padded with spaces sized from the indent. VisitParagraph and Flush write the closing strings
 * that pair with what ApplyMatched opened.
 */
using ZenbeMex;
using ZenbeMex.Lists;

internal sealed  class  ListItemWriter : ParagraphHandler
{
    // Fields.
    private readonly FontApplier fontApplier;
    private readonly IElementWriter2 writer;
    /// <summary>
    /// An id of 0 means no list is open. Every check below treats 0 as closed, so a real list id of
    /// 0 is never tracked as open.
    /// </summary>
    private           int          openListId;
    private           int          openListLevel;

    // Methods.
    internal ListItemWriter(IElementWriter2 writer, FontApplier fontApplier) : base()
    {
        this.writer = writer;
        this.fontApplier = fontApplier;
    }

    internal override void VisitParagraph(Paragraph paragraph)
    {
        // Writes the same string through brdq that ApplyMatched passes to brdo for each item. This
        // happens only while a list is open.
        if (openListId != 0)
        {
            writer.brdq(StringTable.cgza(1247377320));
        }
    }

    internal override void Flush()
    {
        CloseList();
    }

    protected override void ApplyMatched(Paragraph paragraph, ParagraphFormat2 format, BorderPosition border, bool flag)
    {
        int listId = paragraph.ListFormat.fglc();
        int level = ListResolver.evtl(paragraph).evtn().fgnm();
        // Suppose the items arrive as id 5 at level 0, then id 5 at level 1. The level differs, so
        // the first wrapper is closed and a new one is opened. A further id 5 item at level 1
        // reuses that wrapper.
        if (openListId == 0 || openListId != listId || !(openListLevel == level))
        {
            CloseList();
            openListId = listId;
            openListLevel = level;
            writer.brdo(StringTable.cgza(1247224653));
            MarkupEmitter.dahx(writer, paragraph);
        }

        writer.brdo(StringTable.cgza(1247377320));
        MarkupEmitter.dahy(writer, paragraph);
        writer.brdo(StringTable.cgza(1246950825));
        MarkupEmitter.dahz(writer, paragraph);
    }

    protected override void ApplyUnmatched(Paragraph paragraph, ParagraphFormat2 format, BorderPosition border, bool flag)
    {
        writer.brdo(StringTable.cgza(1246950825));
        MarkupEmitter.dahw(writer, paragraph);
        fontApplier.doll(paragraph.ListLabel.Font, paragraph.ListLabel.fglz());
        WriteLabelPadding(paragraph);
    }

    protected override bool CanApply(Paragraph paragraph, ParagraphFormat2 format)
    {
        ListLevel level = paragraph.fhna();
        string label = ListLabelHelper.ciuo(level);
        if (label != string.Empty)
        {
            // A non-empty label is accepted at level 0 without the second ciuo check. Deeper
            // levels pass only when that check is false.
            if (level.fgnm() == 0 || !ListLabelHelper.ciuo(label))
            {
                return IsPlainNumberFormat(level.NumberFormat) || ListLabelHelper.ciup(label);
            }
        }

        return false;
    }

    private static bool IsPlainNumberFormat(string numberFormat)
    {
        // True when the format has no content or equals one of three fixed strings.
        return !TextUtilities.HasContent(numberFormat) || numberFormat == StringTable.cgza(1247179712) || numberFormat == StringTable.cgza(1247150888) || numberFormat == StringTable.cgza(1247150897);
    }

    private void CloseList()
    {
        // The guard makes repeated Flush calls harmless. Both fields are reset so the next item
        // always opens a new wrapper.
        if (openListId != 0)
        {
            writer.brdq(StringTable.cgza(1247224653));
            openListId = 0;
            openListLevel = 0;
        }
    }

    private void WriteLabelPadding(Paragraph paragraph)
    {
        // The count is the integer part of the indent width divided by one space's width. For
        // example, 30 divided by 7.5 gives 4, and 31 divided by 7.5 also gives 4.
        int count = (int) (vfz.enct(paragraph).encv() / MeasureSpaceWidth(paragraph));
        fontApplier.doll(paragraph.fhls().Font, BuildPadding(count));
    }

    private static double MeasureSpaceWidth(Paragraph paragraph)
    {
        Font font = paragraph.fhls().Font;
        // The space is measured with the font name, size (as a float) and style of the same font
        // that later writes the padding.
        return paragraph.Document.fcrx().aksl(font.Name, (float) font.Size, font.ffws()).ejkn(StringTable.cgza(1247032340));
    }

    private static string BuildPadding(int count)
    {
        string padding;
        if (count <= 0)
        {
            padding = string.Empty;
        }
        else
        {
            // Eight or more spaces are replaced by one fixed string rather than a literal run of
            // spaces.
            if (count >= 8)
            {
                padding = StringTable.cgza(1247087300);
            }
            else
            {
                padding = new string(' ', count);
            }
        }

        return padding;
    }
}
