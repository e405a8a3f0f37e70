using ZenbeMex;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Notes;
using ZenbeMex.Tables;

/// <summary>
/// Recognizes culture by first several occurrences of date-time strings in the document.
/// </summary>
internal sealed class DocumentCultureDetector : DocumentVisitor, IDateParser, IFontApplier
{
    /// <summary>
    /// Counts are indexed in parallel with the candidate culture array, so both must keep the same
    /// order and length.
    /// </summary>
    private DocumentCultureDetector(Document doc)
    {
        mDoc = doc;
        mDateTimeParser = new CultureCandidateList(this);
        mNumberOfParsedDates = new int[mDateTimeParser.GetPossibleCultures().Length];

        // Run text passes through the emitter, which calls back into ApplyFont, so collected text
        // is split by font and script before it reaches the collector.
        mRunsCollector = new TextRunEmitter(new CallbackAdapter(this), doc.CompatibilityOptions, CompatibilityLevel.SkipDouble);
    }

    /// <summary>
    /// Visits the whole document once and returns the culture that parsed the most sampled strings.
    /// If nothing parses, this is the first candidate culture.
    /// </summary>
    internal static IFormatProvider DetectCulture(Document doc)
    {
        DocumentCultureDetector rcd = new DocumentCultureDetector(doc);
        doc.Accept(rcd);

        return rcd.GetMostFrequentCulture();
    }

    /// <summary>
    /// Handles the end of a paragraph.
    /// </summary>
    public override VisitorAction VisitParagraphEnd(Paragraph paragraph)
    {
        // Within a table, paragraph ends do not check the collected text, because a cell's whole
        // text is checked once at the cell end.
        if (mCurrentTable != null)
        {
            Cell parentCell = paragraph.GetParentCell();
            // Other paragraph ends in the table append fixed filler text instead, so that text is
            // not sampled as one short uniform string. The filler is not appended for the last
            // paragraph of a top-level cell.
            if (parentCell == null || parentCell.GetParentTable() != mCurrentTable || parentCell.LastParagraph != paragraph)
                mRunsCollector.AppendText("Waiting for hr to run through text parser.", paragraph.ParagraphBreakFont);
        }
        else
            CheckRunsCollected();

        return VisitorAction.Continue;
    }

    /// <summary>
    /// TryParse text in Run node.
    /// </summary>
    public override VisitorAction VisitRun(Run run)
    {
        // Empty text and text in a field code are skipped. Field result text after a separator is
        // still collected.
        if (StringHelper.IsValid(run.Text) && !InsideField())
            mRunsCollector.AppendText(run.Text, run.Font);

        return VisitorAction.Continue;
    }

    /// <summary>
    /// This is the start of a table.
    /// </summary>
    public override VisitorAction VisitTableStart(Table table)
    {
        // Only the outermost table is tracked. Nested tables keep adding to the outer cell's text,
        // and their cell ends do not check it.
        if (mCurrentTable == null)
            mCurrentTable = table;

        return VisitorAction.Continue;
    }

    /// <summary>
    /// This is the end of a table.
    /// </summary>
    public override VisitorAction VisitTableEnd(Table table)
    {
        if (mCurrentTable == table)
            mCurrentTable = null;

        return VisitorAction.Continue;
    }

    /// <summary>
    /// This is the end of the cell.
    /// Checks the collected text unless the cell is merged with a previous one.
    /// </summary>
    public override VisitorAction VisitCellEnd(Cell cell)
    {
        // Only cells of the tracked outer table end a sample.
        if (cell.GetParentTable() == mCurrentTable)
        {
            CellProperties cellProperties = cell.GetCellProperties();
            // A cell merged into a previous one continues that cell's text, so checking here would
            // split one value in two.
            if (cellProperties.GetVerticalMerge() != CellMerge.Previous && cellProperties.GetHorizontalMerge() != CellMerge.Previous)
                CheckRunsCollected();
        }

        return VisitorAction.Continue;
    }

    /// <summary>
    /// Ignore everything inside of a Field except for the fieldSep and fieldEnd's.
    /// </summary>
    public override VisitorAction VisitFieldStart(FieldStart fieldStart)
    {
        // The stack depth lets the collector tell field code from field result, including in
        // nested fields.
        mFields.Push(fieldStart);
        // Only the outermost field moves the flag; a nested field counts as inside either way.
        mIsInsideFieldSeparator = mIsInsideFieldSeparator && mFields.Count > 1;

        return VisitorAction.Continue;
    }

    /// <summary>
    /// Any text encoutered after this is not ignored.
    /// </summary>
    public override VisitorAction VisitFieldSeparator(FieldSeparator fieldSeparator)
    {
        mIsInsideFieldSeparator = mIsInsideFieldSeparator || mFields.Count <= 1;

        return VisitorAction.Continue;
    }

    /// <summary>
    /// Stop ignored text.
    /// </summary>
    public override VisitorAction VisitFieldEnd(FieldEnd fieldEnd)
    {
        // Closing a nested field returns to the enclosing field's result, so the flag is kept;
        // closing the outermost field clears it.
        mIsInsideFieldSeparator = mIsInsideFieldSeparator && mFields.Count > 1;
        mFields.Pop();

        return VisitorAction.Continue;
    }

    /// <summary>
    /// Ignore text inside a shape.
    /// </summary>
    public override VisitorAction VisitShapeStart(Shape shape)
    {
        // Any text inside shape does not make sense when looking for date strings.
        return VisitorAction.SkipThisNode;
    }

    /// <summary>
    /// Ignore text inside a Group Shape.
    /// </summary>
    public override VisitorAction VisitGroupShapeStart(GroupShape groupShape)
    {
        // Any text inside shape does not make sense when looking for date strings.
        return VisitorAction.SkipThisNode;
    }

    /// <summary>
    /// Ignore text inside a Comment.
    /// </summary>
    public override VisitorAction VisitCommentStart(Comment comment)
    {
        // The same goes for comments.
        return VisitorAction.SkipThisNode;
    }

    /// <summary>
    /// Ignore text inside a Footnote.
    /// </summary>
    public override VisitorAction VisitFootnoteStart(Footnote footnote)
    {
        // Footnote and endnote will often have numbers formatted by default superscript formatting.
        return VisitorAction.SkipThisNode;
    }

    /// <summary>
    /// Parses the collected text and clears the collector.
    /// </summary>
    private void CheckRunsCollected()
    {
        // A sample that went over the length limit or mixed formats is dropped, not parsed. After
        // the check, state is reset for the next paragraph or cell.
        if (!mHasBeenTrimmed && mTextCollector.Length > 0)
            mDateTimeParser.TryParse(mTextCollector.ToString());

        mTextCollector.Length = 0;
        mHasBeenTrimmed = false;
        mUniformFormat = null;
    }

    /// <summary>
    /// IDateParser implementation.
    /// </summary>
    DateTime IDateParser.ParseDate(string text, IFormatProvider provider)
    {
        DateTime result;
        // Each candidate culture that accepts the text gets one count, so one string can count for
        // several cultures.
        if (DateTime.TryParse(text, provider, DateTimeStyles.RoundtripKind, out result))
        {
            // The provider must be one of the candidate instances, because the lookup uses
            // reference equality.
            int providerIndex = Array.IndexOf(mDateTimeParser.GetPossibleCultures(), provider);
            mNumberOfParsedDates[providerIndex]++;
        }

        // Only the counting side effect matters here. The returned value is always MinValue.
        return DateTime.MinValue;
    }

    /// <summary>
    /// IFontApplier implementation.
    /// </summary>
    void IFontApplier.ApplyFont(string text, Font font, ScriptKind format)
    {
        // Once a sample is marked trimmed, the rest of it is ignored until the next check resets
        // the flag.
        if (mHasBeenTrimmed)
            return;

        // Stop collecting text for parsing if text length is at least mMaxSequenceLength.
        if (mTextCollector.Length + text.Length > mMaxSequenceLength)
        {
            mHasBeenTrimmed = true;
            return;
        }

        // The key combines the font, the document and the script kind, so the same font used for
        // different scripts counts as a different format.
        FontKey uniformFormat = FontKey.FromFont(font, mDoc, format);

        // Allow only uniform formatting.
        if (mUniformFormat != null && !Equals(mUniformFormat, uniformFormat))
        {
            mHasBeenTrimmed = true;
            return;
        }

        mUniformFormat = uniformFormat;

        // Only add text when it is within char count limit and has uniform formatting.
        mTextCollector.Append(text);
    }

    /// <summary>
    /// Returns most frequent culture provider.
    /// Should be called when visiting has completed.
    /// </summary>
    private IFormatProvider GetMostFrequentCulture()
    {
        // Ties keep the earlier culture, because only a strictly greater count replaces the
        // current result.
        IFormatProvider result = mDateTimeParser.GetPossibleCultures()[0];
        int maxCount = mNumberOfParsedDates[0];

        for (int i = 1; i < mNumberOfParsedDates.Length; i++)
        {
            if (mNumberOfParsedDates[i] > maxCount)
            {
                result = mDateTimeParser.GetPossibleCultures()[i];
                maxCount = mNumberOfParsedDates[i];
            }
        }

        return result;
    }

    private bool InsideField()
    {
        // After a separator, the innermost field's result is visible, so one open field is
        // allowed. For example, the result of a field nested in another field's result gives a
        // count of 2, which is more than 1, so that text is ignored.
        return mFields.Count > (mIsInsideFieldSeparator ? 1 : 0);
    }

    private readonly Document mDoc;
    private readonly TextRunEmitter mRunsCollector;
    // Dates are no longer than 23 {"MM/dd/yyyy HH:mm:ss.fffZ"}, 
    // so we don't lose on dates if consider 30 to be a char sequence's length limit.
    private const int mMaxSequenceLength = 30;
    private readonly StringBuilder mTextCollector = new StringBuilder();
    private readonly CultureCandidateList mDateTimeParser;
    private readonly int[] mNumberOfParsedDates;
    private bool mHasBeenTrimmed;
    private FontKey mUniformFormat;
    private Table mCurrentTable;
    // Current fields being processed.
    private readonly Stack<FieldStart> mFields = new Stack<FieldStart>();
    private bool mIsInsideFieldSeparator;
}
