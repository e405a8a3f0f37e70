/*
 * Maps an annotation's on-page geometry back to runs of a word-processing document and anchors
 * comments on them. CreateAnnotationRuns turns the annotation's points into rectangles and calls
 * FindAnnotationRun for the start and end positions. That search walks the annotation's layout
 * page, recursing into table rows and cells, keeps lines that overlap vertically and spans that
 * overlap horizontally, and maps the span back to a run through a character offset. Matching
 * changes the document, because runs are merged and split so that a span starts on a run boundary.
 * InsertComment and InsertAnnotationComment then wrap the begin and end runs in comment range
 * markers, threading a running id that they return advanced. Smaller helpers map save formats,
 * insert a shape on a given page and declare small option and marker types.
 */
using GalnoRas.Annotation.Models.AnnotationModels;
using GalnoRas.Viewer.Results;
using System;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;
using GalnoRas.Annotation.Models;
using ZenbeMex.Layout;
using GalnoRas.Viewer;

internal static class RunTextHelper
{
    static readonly System.Globalization.CultureInfo EnglishCulture = new System.Globalization.CultureInfo("en-US");
    static readonly ICultureFormatter Formatter = new MessageSource();

    /// <summary>
    /// Returns the run after this one in its paragraph, or else the first run of the next paragraph
    /// that has runs, as found by FindNextParagraph. It returns null when none remains, and also
    /// for any NullReferenceException, such as a run with no parent paragraph.
    /// </summary>
    internal static Run FindNextRun(Run run)
    {
        int position;
        try
        {
            int index = run.ParentParagraph.Runs.IndexOf(run);
            position = index;
            if (position == run.ParentParagraph.Runs.Count - 1)
            {
                Paragraph p = run.ParentParagraph;
                // Paragraphs with no runs are skipped until FindNextParagraph runs out and returns
                // null.
                while (true)
                {
                    p = FindNextParagraph(p);
                    if (p == null)
                        return null;
                    if (p.Runs.Count == 0)
                        continue;
                    return p.Runs[0];
                }
            }
            else
                return run.ParentParagraph.Runs[position + 1];
        }
        catch (NullReferenceException)
        {
            return null;
        }
    }

    /// <summary>
    /// Follows reading order through tables. In a cell it goes to the next paragraph of that cell;
    /// after a cell's last paragraph, to the next cell; after a row's last cell, to the next row;
    /// after the last row, to the body node after the table, but only if that node is a Paragraph.
    /// Outside a table, a following Table yields its first cell's first paragraph, and otherwise
    /// the next body paragraph is returned.
    /// </summary>
    internal static Paragraph FindNextParagraph(Paragraph p)
    {
        if (p == null)
        {
            return null;
        }
        int num = 0;

        Body body = p.ParentSection?.Body;
        // Body-level nodes from AnnotationWordsHelper, used to find what directly follows a table
        // or a body paragraph.
        NodeCollection bodyNew = AnnotationWordsHelper.GetAllChildNodes(body);

        Paragraph paragraph = null;
        if (p.IsInCell)
        {
            if (p.IsEndOfCell)
            {
                if ((p.ParentNode as Cell).IsLastCell)
                {
                    if ((p.ParentNode.ParentNode as Row).IsLastRow)
                    {
                        if (bodyNew != null)
                        {
                            num = bodyNew.IndexOf(p.ParentNode.ParentNode.ParentNode as Table);
                            // The `as` cast gives null when the node after the table is not a
                            // Paragraph, for example a second table.
                            paragraph = ((bodyNew[num + 1] == null) ? null : bodyNew[num + 1] as Paragraph);
                        }

                        return paragraph;
                    }

                    num = (p.ParentNode.ParentNode.ParentNode as Table).IndexOf(p.ParentNode.ParentNode as Row);
                    return (p.ParentNode.ParentNode.ParentNode as Table).Rows[num + 1].FirstCell.FirstParagraph;
                }

                num = (p.ParentNode.ParentNode as Row).Cells.IndexOf(p.ParentNode);
                return (p.ParentNode.ParentNode as Row).Cells[num + 1].FirstParagraph;
            }

            num = (p.ParentNode as Cell).Paragraphs.IndexOf(p);
            return (p.ParentNode as Cell).Paragraphs[num + 1];
        }

        int index;

        if (bodyNew != null)
        {
            index = bodyNew.IndexOf(p);
            // A result of -1 means p is not a direct body node, such as a nested paragraph; the
            // bound check covers p being the last node.
            if (index != -1 && index + 1 < bodyNew.Count && bodyNew[index + 1] != null && bodyNew[index + 1] is Table)
                return (bodyNew[index + 1] as Table).Rows[0].FirstCell.FirstParagraph;
        }

        // Fallback through the body's Paragraphs collection; for the last paragraph it returns
        // null.
        index = p.ParentSection.Body.Paragraphs.IndexOf(p);
        if (index != p.ParentSection.Body.Paragraphs.Count - 1)
            return p.ParentSection.Body.Paragraphs[index + 1];

        return null;
    }


    /// <summary>
    /// The first rectangle locates the start run. The last rectangle is collapsed to its right edge
    /// to locate the end run: X=100, Width=40 becomes X=140, Width=0. The list always holds two
    /// entries, and either may be null; the points must yield at least one rectangle, or rects[0]
    /// throws.
    /// </summary>
    internal static List<Run> CreateAnnotationRuns(AnnotationContext context, GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase annbase)
    {
        List<Run> rlist;
        List<RectangleF> rects = PointGeometry.ToRectangles((annbase as GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties.IPoints)?.Points);
        List<ZenbeMex.Run> runs = new List<ZenbeMex.Run>();
        rlist = runs;
        var temprect = rects[0];
        var rect2 = rects[rects.Count - 1];
        rect2.X = rect2.Width + rect2.X;
        rect2.Width = 0;
        rlist.Add(FindAnnotationRun(context, annbase, temprect));
        rlist.Add(FindAnnotationRun(context, annbase, rect2));

        return rlist;
    }

    /// <summary>
    /// The annotation's PageNumber picks the layout page, with 0 used when it is null. The page
    /// height is passed as the vertical offset, because the overlap test measures the search
    /// rectangle's Y from the opposite page edge. Bodies are searched in order, and the first hit
    /// wins.
    /// </summary>
    internal static Run FindAnnotationRun(AnnotationContext context, GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase annbase, RectangleF searchrect)
    {
        float yadjust;

        LayoutEntityList<LayoutPage> pages = context.GetPages();
        int? pageNumber = annbase.PageNumber;

        LayoutPage page = pages[pageNumber.GetValueOrDefault()];
        RectangleF descriptor = page.GetDescriptor();
        yadjust = descriptor.Height;

        foreach (BodyFinder item in page.GetBodies())
        {
            Run run = FindRunInEntities(item.GetChildRecursive(false), context, searchrect, yadjust);
            if (run != null)
                return run;
        }

        return null;
    }

    /// <summary>
    /// Line holders are tested against the search rectangle in both argument orders, since
    /// IsVerticallyOverlapping is asymmetric: it offsets only its first rectangle and compares
    /// against that rectangle's height. Table rows are descended cell by cell, and the search
    /// recurses only into cells that overlap. The first run found ends the whole walk.
    /// </summary>
    internal static Run FindRunInEntities(LayoutEntityList<LayoutEntity> infos, AnnotationContext context, RectangleF searchrect, float l)
    {
        LayoutEntity layoutEntityInfo = null;
        foreach (LayoutEntity info in infos)
        {
            layoutEntityInfo = info;

            ParagraphHolder holder = layoutEntityInfo as ParagraphHolder;
            if (holder != null && (IsVerticallyOverlapping(searchrect, holder.GetDescriptor(), l) || IsVerticallyOverlapping(holder.GetDescriptor(),
                searchrect,
                l)))
            {
                Run run = FindRunForEntity(context, searchrect, layoutEntityInfo, holder.GetParagraph(), l);

                if (run != null)
                    return run;
            }
            if (layoutEntityInfo as RowCursor != null)
            {
                foreach (CellAdapter item in (layoutEntityInfo as RowCursor).GetCells())
                {
                    if (IsVerticallyOverlapping(searchrect, item.GetDescriptor(), l) || IsVerticallyOverlapping(item.GetDescriptor(), searchrect, l))
                    {
                        Run run = FindRunInEntities(item.GetChildRecursive(false), context, searchrect, l);
                        if (run != null)
                            return run;
                    }
                }
            }
        }

        return null;
    }

    internal static Run FindRunForEntity(AnnotationContext context, RectangleF searchrect, LayoutEntity lineinfo, Paragraph p, float offsetheight)
    {
        LayoutEntity layoutEntityInfo = null;
        foreach (LayoutEntity item in lineinfo.GetChildRecursive(LayoutEntityType.Span, false))
        {
            layoutEntityInfo = item;

            // Field start and separator spans, and HYPERLINK field codes, are not visible text and
            // must not be matched.
            if (IsFieldBoundary(layoutEntityInfo))
                continue;

            if (layoutEntityInfo.GetText() == "")
                continue;

            if (AreStringsDifferent(p.ListLabel.LabelString, layoutEntityInfo.GetText()) ||
                IsHorizontallyOverlapping(layoutEntityInfo.GetDescriptor(),
                searchrect, offsetheight) || IsHorizontallyOverlapping(searchrect, layoutEntityInfo.GetDescriptor(), offsetheight))
            {
                // A span goes on only if it overlaps the search rectangle horizontally in either
                // order. Its character offset within the paragraph's lines is then used to locate
                // the run.
                if (!IsHorizontallyOverlapping(layoutEntityInfo.GetDescriptor(), searchrect, offsetheight) && !IsHorizontallyOverlapping(searchrect, layoutEntityInfo.GetDescriptor(), offsetheight))
                {
                    continue;
                }

                int num = CountCharsBefore(context, layoutEntityInfo);
                return FindMatchingRun(p, layoutEntityInfo, num);
            }

        }

        return null;
    }


    /// <summary>
    /// Walks the runs while using up index characters. When a run straddles the offset it is split
    /// there and index becomes 0, so a later run begins exactly at the span. For example, "Hello
    /// world" with index 6 becomes "Hello " and "world". A run that is longer than the span is then
    /// cut to the span's length. If nothing matches, the paragraph's last run is returned.
    /// </summary>
    internal static Run FindMatchingRun(Paragraph paragraph, LayoutEntity entityinfo, int index)
    {
        foreach (Run item in paragraph.Runs)
        {
            if (item.Text == "")
                continue;

            // When the span's text contains this run and the next run and is longer than this run,
            // the two runs are merged, so a span crossing a run boundary can match. For example,
            // "ab" and "cd" merge into "abcd" for the span "abcd".
            if (entityinfo.GetText().Contains(item.Text) && entityinfo.GetText().Length > item.Text.Length && paragraph.Runs.Count - 1 != paragraph.IndexOf(item) && item.NextSibling is Run && entityinfo.GetText().Contains((item.NextSibling as Run).Text))
            {
                item.Text = item.Text + (item.NextSibling as Run).Text;
                item.NextSibling.Remove();
            }

            // Hyperlink field-code runs neither match nor count against index.
            if (!IsHyperlinkRun(item, paragraph))
            {
                // A tab span returns the first eligible run whatever the index is. At index 0, a
                // shorter run that does not contain the span's text is skipped.
                if (index == 0 || entityinfo.GetText() == "\t")
                {
                    if ((item.Text.Length >= entityinfo.GetText().Length) && entityinfo.GetText() != "\t")
                        SplitRun(item, entityinfo.GetText().Length);
                    else if (!item.Text.Contains(entityinfo.GetText()) && entityinfo.GetText() != "\t")
                        continue;

                    return item;
                }

                // On the last run, an index one past its length is reduced by two: a run of length
                // 4 with index 5 gives 3, which then splits the run at 3.
                if (paragraph.Runs.Count - 1 == paragraph.IndexOf(item) && item.Text.Length + 1 == index)
                    index -= 2;

                if ((item.Text.Length > index) && (index != 0))
                {
                    SplitRun(item, index);
                    index = 0;
                }
                else if (item.Text.Length <= index)
                    index -= item.Text.Length;
            }

        }

        return paragraph.Runs[paragraph.Runs.Count - 1];
    }

    /// <summary>
    /// Adds up the text lengths of the spans that come before info across all lines of its
    /// paragraph, and returns 0 if info is not reached. Spans equal to the list label are not
    /// counted. A tab that directly follows a non-empty label is not counted either, and since
    /// lstrn starts as the label, neither is a leading tab. With label "1." and spans "1.", "\t",
    /// "Item", the count before "Item" is 0.
    /// </summary>
    internal static int CountCharsBefore(AnnotationContext context, LayoutEntity info)
    {
        string lstrn;
        int num = 0;

        Paragraph pll = info.GetParent().GetNode() as Paragraph;
        lstrn = pll.ListLabel.LabelString;
        foreach (LayoutEntity infos in context.GetLineInfos(
            info.GetParent().GetNode()))
        {
            foreach (LayoutEntity item in infos.GetChildRecursive(LayoutEntityType.Span, false))
            {
                if (item == info)
                    return num;

                if (!AreStringsDifferent((infos.GetNode() as Paragraph).ListLabel.LabelString, item.GetText()))
                    lstrn = item.GetText();
                else if (lstrn != (infos.GetNode() as Paragraph).ListLabel.LabelString || lstrn == "" || item.GetText() != "\t")
                {
                    num += item.GetText().Length;
                    lstrn = item.GetText();
                }
            }
        }

        return 0;
    }

    internal static bool AreStringsDifferent(string stra, string strb)
    {
        if (stra != strb)
            return true;

        return false;
    }

    internal static bool IsFieldBoundary(LayoutEntity l_info)
    {
        LayoutEntity layoutEntityInfo = l_info;
        if (layoutEntityInfo.GetNode() != null && ((layoutEntityInfo.GetNode().NodeType == NodeType.FieldStart) || (layoutEntityInfo.GetNode().NodeType == NodeType.FieldSeparator)))
        {
            return true;
        }
        if (l_info.GetText().Contains("HYPERLINK"))
            return true;

        return false;
    }

    /// <summary>
    /// Flips ra to top = offy − ra.Y. It requires that top &gt; rb.Y − 7, that its bottom &lt; rb's
    /// bottom + 7, and that the overlap, each rectangle widened by 1, is at least half of ra's
    /// height. Example: offy 800, ra Y=700 H=20 gives 100..120; rb Y=95 H=30 gives 95..125;
    /// 100&gt;88, 120&lt;132, and overlap 22≥10 all hold, so the result is true.
    /// </summary>
    internal static bool IsVerticallyOverlapping(RectangleF ra, RectangleF rb, float offy)
    {
        bool c = offy - ra.Y > rb.Y - 7.0;
        bool f = offy - ra.Y + Math.Abs(ra.Height) < rb.Y + Math.Abs(rb.Height) + 7.0;
        bool c2 = Math.Min(offy - ra.Y + Math.Abs(ra.Height) + 1f, rb.Y + Math.Abs(rb.Height) + 1f) - Math.Max(offy - ra.Y - 1f, rb.Y - 1f) >= Math.Abs(ra.Height) * 0.5;
        return c && f && c2;
    }

    /// <summary>
    /// Requires ra's left ≥ rb.X − 7, ra's right ≤ rb's right + 7, and an overlap of at least half
    /// of ra's width. Example: ra X=10 W=20, rb X=5 W=40 gives 17≥5, 30≤52 and 22≥10, so the result
    /// is true. For a zero-width end rectangle, the last condition only needs the widened ranges to
    /// touch.
    /// </summary>
    internal static bool IsHorizontallyOverlapping(RectangleF ra, RectangleF rb, float offy)
    {
        bool a = ra.X + 7.0 >= rb.X;
        bool b = ra.X + ra.Width <= rb.X + rb.Width + 7.0;
        bool a2 = Math.Min(ra.X + Math.Abs(ra.Width) + 1f, rb.X + Math.Abs(rb.Width) + 1f) - Math.Max(ra.X - 1f, rb.X - 1f) >= Math.Abs(ra.Width) * 0.5;
        return a && b && a2;
    }

    /// <summary>
    /// True for a field-code run that contains HYPERLINK and sits directly between a field start
    /// and a field separator.
    /// </summary>
    internal static bool IsHyperlinkRun(Run drun, Paragraph paragraph)
    {
        if (paragraph.Runs.Count > 1 && drun.Text.Contains("HYPERLINK") && drun.PreviousSibling?.NodeType == NodeType.FieldStart && drun.NextSibling?.NodeType == NodeType.FieldSeparator)
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// The clone keeps the formatting. The original keeps the text before index, and the clone
    /// takes the rest and is placed after it. If index exceeds the text length, Substring throws
    /// before anything changes, so the error is logged and the untouched first run is returned.
    /// </summary>
    internal static Run SplitRun(Run firstRun, int index)
    {
        try
        {
            var secondRun = (Run)firstRun.Clone(true);
            secondRun.Text = firstRun.Text.Substring(index);
            firstRun.Text = firstRun.Text.Substring(0, index);
            firstRun.ParentNode.InsertAfter(secondRun, firstRun);

            return secondRun;
        }
        catch (Exception ex)
        {
            Logger2.LogError("Position of substring bigger than length of string " + ex.Message, ex);
            return firstRun;
        }
    }

    /// <summary>
    /// The range start goes before the begin run; the range end and the comment go after the end
    /// run, and the range end is inserted second so that it lands before the comment. Both markers
    /// share currentid, and the returned id is the next one free.
    /// </summary>
    internal static int InsertComment(CommentAnchors it, CommentData commentData, int currentid)
    {
        Comment comment = new Comment(it.GetBeginRange().Document, commentData.GetAuthor(), "AU", commentData.GetDate());
        CommentRangeStart commentRangeStart = new CommentRangeStart(it.GetBeginRange().Document, currentid);
        CommentRangeEnd commentRangeEnd = new CommentRangeEnd(it.GetEndRange().Document, currentid);
        comment.SetText(TrimTrailingNewline(commentData.GetText()));
        it.GetBeginRange().ParentNode.InsertBefore(commentRangeStart, it.GetBeginRange());
        it.GetEndRange().ParentNode.InsertAfter(comment, it.GetEndRange());
        it.GetEndRange().ParentNode.InsertAfter(commentRangeEnd, it.GetEndRange());
        currentid++;

        return currentid;
    }

    /// <summary>
    /// A null message becomes empty and a missing user becomes "Guest". Replies are added to the
    /// same comment, and each one also advances currentid, so the result is the input id plus one
    /// plus the reply count. On failure the error is logged, and the id reached so far is returned,
    /// with any nodes already inserted left in place.
    /// </summary>
    internal static int InsertAnnotationComment(CommentAnchors it, GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase annbase, int currentid)
    {
        try
        {
            CommentData annotationDrwg = new CommentData(annbase.Message ?? string.Empty, annbase.CreatedOn, annbase.User != null ? annbase.User.Name : "Guest");
            Comment comment = new Comment(it.GetBeginRange().Document, annotationDrwg.GetAuthor(), "AU", annotationDrwg.GetDate());
            CommentRangeStart commentRangeStart = new CommentRangeStart(it.GetBeginRange().Document, currentid);
            CommentRangeEnd commentRangeEnd = new CommentRangeEnd(it.GetEndRange().Document, currentid);
            comment.SetText(TrimTrailingNewline(annotationDrwg.GetText()));
            it.GetBeginRange().ParentNode.InsertBefore(commentRangeStart, it.GetBeginRange());
            it.GetEndRange().ParentNode.InsertAfter(comment, it.GetEndRange());
            it.GetEndRange().ParentNode.InsertAfter(commentRangeEnd, it.GetEndRange());
            currentid++;
            if (annbase.Replies != null)
            {
                foreach (GalnoRas.Annotation.Models.Reply item in annbase.Replies)
                {
                    currentid++;
                    CommentData annotationDrwg2 = new CommentData(item.Comment ?? string.Empty, item.RepliedOn, item.User != null ? item.User.Name : "Guest");
                    comment.AddReply(annotationDrwg2.GetAuthor(), "AU", annotationDrwg2.GetDate(), annotationDrwg2.GetText());
                }
            }
        }
        catch (Exception ex)
        {
            Logger2.LogError("Cannot insert comment " + ex.Message, ex);
        }

        return currentid;
    }

    /// <summary>
    /// Turns null or a lone "\r" into "" and removes a single trailing '\r': "Note\r" becomes
    /// "Note", and "Note\r\r" becomes "Note\r".
    /// </summary>
    internal static string TrimTrailingNewline(string comment)
    {
        if (comment == null || comment == "\r")
            return "";
        if (comment.Length > 1 && comment[comment.Length - 1] == '\r')
            return comment.Substring(0, comment.Length - 1);

        return comment;
    }


    /// <summary>
    /// Formats missing from the table fall back to Docx; Txt maps to Text.
    /// </summary>
    internal static SaveFormat ToSaveFormat(DocumentFormat2 documentFormat)
    {
        SaveFormat saveFormat = SaveFormat.Docx;
        Dictionary<DocumentFormat2, SaveFormat> dictionary = new Dictionary<DocumentFormat2, SaveFormat>
        {
            { DocumentFormat2.Doc, SaveFormat.Doc },
            { DocumentFormat2.Docx, SaveFormat.Docx },
            { DocumentFormat2.Dot, SaveFormat.Dot },
            { DocumentFormat2.Dotm, SaveFormat.Dotm },
            { DocumentFormat2.Dotx, SaveFormat.Dotx },
            { DocumentFormat2.Docm, SaveFormat.Docm },
            { DocumentFormat2.Rtf, SaveFormat.Rtf },
            { DocumentFormat2.Txt, SaveFormat.Text },
            { DocumentFormat2.Odt, SaveFormat.Odt },
            { DocumentFormat2.Ott, SaveFormat.Ott }
        };
        if (dictionary.ContainsKey(documentFormat))
        {
            saveFormat = dictionary[documentFormat];
        }

        return saveFormat;
    }

}
/// <summary>
/// A marker element whose text form is the closing marker of a conditional comment.
/// </summary>
internal sealed class EndIfMarker : ElementBase5
{
    public override string ToString() => "<![endif]>";
}

/// <summary>
/// Fields maps the integer values 0, 1 and 2 to display names.
/// </summary>
internal sealed class FilterModeNames : EnumValueInterpreter3<int>
{
    [System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> Fields = new Dictionary<int, string>
    {
        { 0, "Enable After AF" },
        { 1, "Disable After AF" },
        { 2, "Disable in AF Mode" }
    };
}
internal sealed partial class ViewerLoadOptions : GalnoRas.Viewer.Options.LoadOptions
{
    /// <summary>
    /// The file type comes from the extension alone, and the file itself is not opened.
    /// </summary>
    public static ViewerLoadOptions FromFilePath(string filePath) => FromFileType(GalnoRas.Viewer.FileType.FromExtension(Path.GetExtension(filePath)));
    public static ViewerLoadOptions FromFileType(GalnoRas.Viewer.FileType fileType) => new ViewerLoadOptions(fileType);
}

internal static class ShapeInserter
{
    /// <summary>
    /// Splits every run of the document into single characters and inserts the shape at the first run of the given page
    /// </summary>
    /// <param name="doc">The document</param>
    /// <param name="textFlowedPageNumber">Page index as reported by the layout collector</param>
    /// <param name="insertShape">The shape to be inserted</param>
    internal static void InsertShapeOnPage(Document doc, int textFlowedPageNumber, Shape insertShape)
    {
        // Split all runs into single characters
        foreach (Run currentRun in doc.GetChildNodes(NodeType.Run, true))
        {
            // Each pass peels off one character, and the loop ends when the remainder is empty.
            // "abc" becomes "a", "b", "c" and a trailing empty run.
            Run insertPoint = currentRun;

            while (insertPoint.Text.Length > 0)
                insertPoint = InternalSplitRun(insertPoint, 1);
        }

        // Put the shape at the first run of the page
        var layoutCollector = new LayoutCollector(doc);
        // Single-character runs let the layout collector report the page on which text actually
        // starts. If no run starts on the requested page, no shape is inserted, but the runs are
        // still rejoined.
        foreach (Run currentRun in doc.GetChildNodes(NodeType.Run, true))
        {
            int pageIndex = layoutCollector.GetStartPageIndex(currentRun);

            if (pageIndex == textFlowedPageNumber)
            {
                InsertShapeAfterRun(currentRun, insertShape);
                break;
            }
        }

        // Merges the single-character runs back wherever adjacent formatting matches.
        doc.JoinRunsWithSameFormatting();
    }

    /// <summary>
    /// Works like SplitRun but without the guard, so a position beyond the text length throws.
    /// </summary>
    private static Run InternalSplitRun(Run run, int position)
    {
        Run afterRun = (Run)run.Clone(true);
        afterRun.Text = run.Text.Substring(position);
        run.Text = run.Text.Substring(0, position);

        run.ParentNode.InsertAfter(afterRun, run);
        return afterRun;
    }

    /// <summary>
    /// Inserts a shape at the position of the run
    /// </summary>
    /// <param name="run">The run to insert shape at</param>
    /// <param name="insertShape">The shape to be inserted</param>
    public static void InsertShapeAfterRun(Run run, Shape insertShape)
    {
        DocumentBuilder builder = new DocumentBuilder((Document)run.Document);
        builder.MoveTo(run);
        builder.InsertNode(insertShape);
    }
}
