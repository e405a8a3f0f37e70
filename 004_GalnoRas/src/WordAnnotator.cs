/*
 * Edits a ZenbeMex document in place for a list of text annotations and attaches one comment per
 * annotation. It then saves the document to the caller's stream and hands that stream to
 * MailConverter. ApplyPrimary dispatches each annotation by type. Each handler first asks
 * RunTextHelper.CreateAnnotationRuns for the start and end runs, and it logs and skips the
 * annotation when either is missing. Styling walks forward run by run from the start run, through
 * following paragraphs, table cells and rows, up to the end run. _objectId is reset per call and
 * threaded through every InsertAnnotationComment call.
 */
using ZenbeMex;
using ZenbeMex.Tables;
using GalnoRas.Annotation.Exceptions;
using GalnoRas.Annotation.Models.AnnotationModels;
using GalnoRas.Annotation.Options;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

/// <summary>
/// Applies text annotations (highlight, strikeout, underline, redaction, replacement) to an
/// ZenbeMex document and then saves it. Figure annotations throw.
/// </summary>
internal sealed class WordAnnotator : AnnotationProcessor<Document>
{
    /// <summary>
    /// Running comment id. It is reset to 0 at the start of ApplyPrimary and replaced by each
    /// InsertAnnotationComment return value, so it carries from one annotation to the next within a
    /// call.
    /// </summary>
    private int _objectId = 0;

    private readonly System.Globalization.CultureInfo _culture;
    private readonly ICultureFormatter _resources;
    private readonly DefaultSettingsHolder _logger = DefaultSettingsHolder.GetInstance();

    /// <summary>
    /// The culture only selects the language of the progress traces; the error and warning traces
    /// use Localize without it.
    /// </summary>
    public WordAnnotator(System.Globalization.CultureInfo culture, ICultureFormatter resources) {
        this._culture = culture;
        this._resources = resources;
    }


    /// <summary>
    /// Adds a set of inline annotations to a Document's content.
    /// </summary>
    /// <param name="document">The initialized ZenbeMex Document.</param>
    /// <param name="annotations">A set of annotations to embed.</param>
    /// <param name="args">Additional parameters related to the document type.</param>
    internal override void Process(Document document, List<AnnotationBase> annotations, params object[] args)
    {
        // Process only forwards to ApplyPrimary, so ApplySecondary is never reached through this
        // path.
        this.ApplyPrimary(document, annotations, args);
    }

    /// <summary>
    /// Adds a set of inline annotations to a Document's content.
    /// </summary>
    /// <param name="document">The initialized ZenbeMex Document.</param>
    /// <param name="annotations">A set of annotations to embed.</param>
    /// <param name="args">Additional parameters related to the document type.</param>
    protected override void ApplyPrimary(Document document, List<AnnotationBase> annotations, params object[] args)
    {
        _logger.Trace(this._resources.LocalizeWithCulture("PREPARING.ANNOTATIONS.PROCESS.STARTED",
        this._culture), LogLevel2.Information, null);

        // args must hold the target DocumentFormat2 at index 0 and the output stream at index 1. A
        // short array throws IndexOutOfRangeException, a wrong type at index 0 throws
        // InvalidCastException, and a non-Stream at index 1 leaves stream null.
        DocumentFormat2 documentFormat = (DocumentFormat2)args[0];
        Stream stream = args[1] as Stream;

        // Resetting the id here makes comment ids start from zero for each document, even when the
        // same annotator instance is reused.
        _objectId = 0;

        AnnotationContext annotationContext = new AnnotationContext(document);

        foreach (AnnotationBase annotation in annotations)
        {
            // Types without a case are skipped, but they still reach the "created and added" trace
            // below.
            switch (annotation.Type)
            {
                case AnnotationType.TextHighlight:
                    AnnotateTextHighlight(annotationContext, annotation as HighlightAnnotation);
                    break;
                case AnnotationType.TextRedaction:
                    AnnotateTextRedaction(annotationContext, annotation as TextRedactionAnnotation);
                    break;
                case AnnotationType.TextReplacement:
                    AnnotateReplacementAnnotation(annotationContext, annotation as ReplacementAnnotation);
                    break;
                case AnnotationType.TextStrikeout:
                    AnnotateTextStrikeout(annotationContext, annotation as StrikeoutAnnotation);
                    break;
                case AnnotationType.TextUnderline:
                    AnnotateTextUnderline(annotationContext, annotation as UnderlineAnnotation);
                    break;
                default:
                    break;
            }

            _logger.Trace(string.Format("{0} - {1}", this._resources.LocalizeWithCulture("ANNOTATION.CREATED.AND.ADDED",
            this._culture), annotation.Type), LogLevel2.Information, null);
        }

        // The logged count is the size of the input list, so it includes annotations that were
        // skipped for their type or for a missing position.
        _logger.Trace(string.Format("{0} - {1}", this._resources.LocalizeWithCulture("ANNOTATIONS.ADDED.TO.DOCUMENT",
        this._culture), annotations.Count), LogLevel2.Information, null);

        var saveFormat = RunTextHelper.ToSaveFormat(documentFormat);

        // Save writes into the caller's stream, and that same stream is then passed to
        // MailConverter.Convert, so saving must complete before conversion.
        document.Save(stream, saveFormat);

        _logger.Trace(this._resources.LocalizeWithCulture("DOCUMENT.SAVED.EMAILHTML", this._culture), LogLevel2.Information, null);

        MailConverter.Convert(stream);
    }

    /// <summary>
    /// Not supported Figure annotations.
    /// </summary>
    /// <param name="document">The initialized ZenbeMex Document.</param>
    /// <param name="annotations">A set of annotations to embed.</param>
    /// <param name="args">Additional parameters related to the document type.</param>
    protected override void ApplySecondary(Document document, List<AnnotationBase> annotations, params object[] args)
    {
        throw new AnnotatorException("Figure annotations are not supported in html and email formats.");
    }

    #region TEXT REDACTION

    private void AnnotateTextRedaction(AnnotationContext annotationContext, TextRedactionAnnotation annotation)
    {
        // The returned list holds the start run at index 0 and the end run at index 1; null in
        // either slot means the annotation's position could not be matched in the text.
        List<Run> startEndRuns = RunTextHelper.CreateAnnotationRuns(annotationContext, annotation);

        // A missing position only produces an error trace and a return, so the remaining
        // annotations in the list are still processed.
        if (startEndRuns[0] == null || startEndRuns[1] == null)
        {
            _logger.Trace(this._resources.Localize("CANNOT.FIND.ANOTATION.POSITION"), LogLevel2.Error, null);
            return;
        }

        AnnotateRedaction(startEndRuns, annotation);
    }

    #endregion

    #region TEXT STRIKEOUT

    private void AnnotateTextStrikeout(AnnotationContext annotationContext, StrikeoutAnnotation annotation)
    {
        // Uses the same two-slot start and end run lookup and the same skip-on-null rule as
        // redaction.
        List<Run> startEndRuns = RunTextHelper.CreateAnnotationRuns(annotationContext, annotation);

        if (startEndRuns[0] == null || startEndRuns[1] == null)
        {
            _logger.Trace(this._resources.Localize("CANNOT.FIND.ANOTATION.POSITION"), LogLevel2.Error, null);
            return;
        }

        AnnotateStrikeout(startEndRuns, annotation);
    }


    #endregion

    #region TEXT HIGHLIGHT

    private void AnnotateTextHighlight(AnnotationContext annotationContext, HighlightAnnotation annotation)
    {
        List<Run> startEndRuns = RunTextHelper.CreateAnnotationRuns(annotationContext, annotation);

        if (startEndRuns[0] == null || startEndRuns[1] == null)
        {
            _logger.Trace(this._resources.Localize("CANNOT.FIND.ANOTATION.POSITION"), LogLevel2.Error, null);
            return;
        }

        // Highlight only anchors a comment across the runs; unlike the other text types, no run
        // formatting is changed.
        CommentAnchors anchorsHighlight = new CommentAnchors();
        anchorsHighlight.StartPosition = startEndRuns[0];
        anchorsHighlight.EndPosition = startEndRuns[1];

        _objectId = RunTextHelper.InsertAnnotationComment(anchorsHighlight, annotation, _objectId);
    }

    #endregion

    #region TEXT REPLACEMENT

    private void AnnotateReplacementAnnotation(AnnotationContext annotationContext, ReplacementAnnotation annotation)
    {
        // If either run is missing, the document is left untouched for this annotation.
        List<Run> startEndRuns = RunTextHelper.CreateAnnotationRuns(annotationContext, annotation);

        if (startEndRuns[0] == null || startEndRuns[1] == null)
        {
            _logger.Trace(this._resources.Localize("CANNOT.FIND.ANOTATION.POSITION"), LogLevel2.Error, null);
            return;
        }

        AnnotateReplacement(startEndRuns, annotation);
    }

    /// <summary>
    /// The start run keeps the replacement text, and every node after it up to and including the
    /// end run is removed. This holds across paragraphs, cells, rows and tables, and emptied
    /// paragraphs and fully emptied tables are removed as well.
    /// </summary>
    private void AnnotateReplacement(List<Run> startEndRuns, ReplacementAnnotation annotation)
    {

        Run firstRun = startEndRuns[0];
        Run lastRun = startEndRuns[1];
        Paragraph originParagraph = firstRun.ParentParagraph;
        Paragraph lastParagraph = originParagraph;
        bool foundEnd = false;
        bool foundStart = false;
        Node originParent = originParagraph.ParentNode;
        bool cellChanged = false;
        // These record which cells of each row and which rows of each table have been emptied, so
        // a table is removed only once all of its content is gone.
        Dictionary<Row, List<Cell>> rowHasCells = new Dictionary<Row, List<Cell>>();
        Dictionary<Table, List<Row>> tableHasRows = new Dictionary<Table, List<Row>>();

        // When both runs' paragraphs share a parent, the paragraphs strictly between them are
        // deleted first, so the loop below only has to visit the start and end paragraphs.
        if (originParent == lastRun.ParentParagraph.ParentNode)
        {
            PreserveParagraphsBetween(originParagraph, lastRun.ParentParagraph);
        }

        while (!foundEnd)
        {
            // This is the paragraph scanned in the current pass. It starts at the start run's
            // paragraph and advances one paragraph per pass.
            Paragraph document = lastParagraph;

            // Children are copied into an array first because the loop removes and moves nodes
            // while iterating.
            var paragraphs = AnnotationWordsHelper.GetAllChildNodes(document).ToArray();

            foreach (Node node1 in paragraphs)
            {

                // Once the end run was found in a later paragraph, the trailing nodes move onto
                // the origin paragraph. For example, with P1 = [A, Start, B] and P2 = [C, End, D],
                // B, C and End are removed, D moves, P1 becomes [A, Start, D], and P2 is then
                // removed as empty.
                if (foundEnd)
                {
                    document.RemoveChild(node1);
                    originParagraph.AppendChild(node1);
                    continue;
                }

                // When the start and end run are the same node, nothing is removed, and only that
                // run's text is replaced later.
                if (!foundStart && node1 == firstRun)
                {
                    foundStart = true;
                    if (node1 != lastRun)
                    {
                        continue;
                    }

                    foundEnd = true;
                    break;
                }

                if (foundStart)
                {
                    if (node1 == lastRun)
                    {
                        foundEnd = true;
                        // In the origin paragraph, or after the scan has left the original parent,
                        // the nodes after the end run stay where they are instead of being merged.
                        if (document == originParagraph || cellChanged)
                        {
                            document.RemoveChild(node1);
                            break;
                        }
                    }
                    document.RemoveChild(node1);
                }
            }

            // The next paragraph is looked up before the current one can be removed, because
            // removal detaches it from its siblings.
            Paragraph newLastPar = GetNextParagraphOrTable(document);
            // A paragraph with no children, or whose text is only "\r" or only the "\x0007"
            // character, counts as empty. The origin paragraph is never removed because it keeps
            // the start run.
            if (AnnotationWordsHelper.GetAllChildNodes(document).Count == 0 || document.Range.Text == "\x0007" || document.Range.Text == "\r")
            {
                if (document != originParagraph)
                    RemoveEmptyParagraphOrCellOrRowOrTable(document, rowHasCells, tableHasRows);
            }

            if (foundEnd)
                break;

            lastParagraph = newLastPar;

            // After the scan moves under a different parent, such as another table cell,
            // cellChanged stays true for the rest of this replacement.
            if (lastParagraph.ParentNode != originParent)
            {
                cellChanged = true;
            }
        }

        firstRun.Text = annotation.TextToReplace;
        // The font size falls back to 14 when the annotation does not give one.
        firstRun.Font.Size = annotation.FontSize == null ? 14 : annotation.FontSize.Value;

        // Mark the selection.
        CommentAnchors anchorsReplacement = new CommentAnchors();
        // The comment spans only the single run that now holds the replacement text.
        anchorsReplacement.StartPosition = firstRun;
        anchorsReplacement.EndPosition = firstRun;

        _objectId = RunTextHelper.InsertAnnotationComment(anchorsReplacement, annotation, _objectId);
    }

    #endregion

    #region TEXT DOCUMENT REDACTION

    private void AnnotateRedaction(List<Run> startEndRuns, TextRedactionAnnotation annotation)
    {
        CommentAnchors anchorsRedaction = new CommentAnchors();
        anchorsRedaction.StartPosition = startEndRuns[0];
        anchorsRedaction.EndPosition = startEndRuns[1];

        // Redaction reuses the run walker with black. The "Redaction" branch ignores opacity and
        // sets both the highlight and the font colour of every covered run to black.
        AnnotateUnderline(anchorsRedaction, "Redaction", Color.Black, 0d);

        _objectId = RunTextHelper.InsertAnnotationComment(anchorsRedaction, annotation, _objectId);
    }

    #endregion

    #region TEXT UNDERLINE

    private void AnnotateTextUnderline(AnnotationContext annotationContext, UnderlineAnnotation annotation)
    {
        List<Run> startEndRuns = RunTextHelper.CreateAnnotationRuns(annotationContext, annotation);

        if (startEndRuns[0] == null || startEndRuns[1] == null)
        {
            _logger.Trace(this._resources.Localize("CANNOT.FIND.ANOTATION.POSITION"), LogLevel2.Error, null);
            return;
        }

        AnnotateUnderline(startEndRuns, annotation);
    }

    private void AnnotateUnderline(List<Run> startEndRuns, UnderlineAnnotation annotation)
    {
        CommentAnchors anchors = new CommentAnchors();
        anchors.StartPosition = startEndRuns[0];
        anchors.EndPosition = startEndRuns[1];

        // A null FontColor becomes black, with alpha taken from Opacity.
        int? fontColor = annotation.FontColor;
        AnnotateUnderline(anchors, "Underline", GetColorWithAlphaFromOpacity(fontColor, annotation.Opacity), annotation.Opacity);

        _objectId = RunTextHelper.InsertAnnotationComment(anchors, annotation, _objectId);
    }

    #endregion

    #region STRIKEOUT UNDERLINE

    private void AnnotateStrikeout(List<Run> startEndRuns, StrikeoutAnnotation annotation)
    {
        CommentAnchors anchors = new CommentAnchors();
        anchors.StartPosition = startEndRuns[0];
        anchors.EndPosition = startEndRuns[1];

        // new Color().ToArgb() is 0, which becomes black with alpha from Opacity; the
        // strikethrough branch only uses that alpha.
        AnnotateUnderline(anchors, "StrikeThrough", GetColorWithAlphaFromOpacity(new Color().ToArgb(), annotation.Opacity), annotation.Opacity);

        _objectId = RunTextHelper.InsertAnnotationComment(anchors, annotation, _objectId);
    }

    #endregion

    #region REPLACEMENT TOOLS
    /// <summary>
    /// Removes the paragraph. Inside a table it also records emptied cells and rows, and it removes
    /// the whole table once every row has been recorded as empty. Cells and rows themselves are
    /// never removed on their own.
    /// </summary>
    private void RemoveEmptyParagraphOrCellOrRowOrTable(Paragraph paragraph, Dictionary<Row, List<Cell>> rowHasCells, Dictionary<Table, List<Row>> tableHasRows)
    {

        if (paragraph.ParentNode is Cell)
        {
            Cell cell = (Cell)paragraph.ParentNode;
            Row parentRow = cell.ParentRow;
            Table parentRowParentTable = parentRow.ParentTable;

            paragraph.Remove();

            // For example, a row of 3 cells is recorded as empty after its third distinct cell
            // empties, and a 2-row table is removed when its second row is recorded.
            if (cell.Paragraphs.Count <= 0)
            {
                CollectEmptyStyleTables(rowHasCells, parentRow, cell);

                if (parentRow.Cells.Count <= rowHasCells[parentRow].Count)
                {
                    CollectEmptyStyleTables(tableHasRows, parentRowParentTable, parentRow);
                    if (parentRowParentTable.Rows.Count == tableHasRows[parentRowParentTable].Count)
                    {
                        parentRowParentTable.Remove();
                    }
                }
            }
        }
        else
        {
            paragraph.Remove();
        }
    }


    /// <summary>
    /// Adds the item to the key's list, creating the list on first use and ignoring duplicates, so
    /// the counts compared by the caller are counts of distinct cells or rows.
    /// </summary>
    private void CollectEmptyStyleTables<P, T>(Dictionary<P, List<T>> emptyStyleTables, P table, T row)
    {
        if (!emptyStyleTables.ContainsKey(table))
        {
            emptyStyleTables[table] = new List<T>();
            emptyStyleTables[table].Add(row);
        }
        else
        {
            if (!emptyStyleTables[table].Contains(row))
                emptyStyleTables[table].Add(row);
        }
    }

    /// <summary>
    /// Removes every sibling strictly between a and b while keeping a and b themselves, and it
    /// expects b to be a later sibling of a.
    /// </summary>
    private void PreserveParagraphsBetween(Node a, Node b)
    {
        Node mutualParentNode = a;

        if (mutualParentNode != b)
        {
            while (a.NextSibling != b)
            {
                a.NextSibling.Remove();
            }
        }
    }

    /// <summary>
    /// Finds the next paragraph in reading order: a following sibling paragraph, the first
    /// paragraph of a following table, or, at the end of a cell, the first paragraph of the next
    /// cell or the next row. Otherwise it returns whatever follows the table. It returns null when
    /// none of these exists.
    /// </summary>
    private Paragraph GetNextParagraphOrTable(Node paragraph)
    {
        Node node = paragraph.NextSibling;

        switch (node)
        {
            case Paragraph _:
                return (Paragraph)node;
            case Table _:
                return ((Table)node).FirstRow.FirstCell.FirstParagraph;
        }

        if (node == null && paragraph.ParentNode is Cell cell)
        {
            Row row = cell.ParentRow;
            Table table = row.ParentTable;
            cell = (Cell)cell.NextSibling;

            if (cell == null)
            {
                row = (Row)row.NextSibling;
                if (row == null)
                {
                    // After the last row of a table, the search restarts from the table node, so
                    // it climbs out of nested tables into the enclosing cell.
                    return GetNextParagraphOrTable(table);
                }

                return row.FirstCell.FirstParagraph;
            }

            return cell.FirstParagraph;
        }

        return null;
    }

    #endregion

    #region SHAPE ANNOTATE METHODS

    /// <summary>
    /// Styles every run from the start run to the end run in document order, crossing paragraphs
    /// and cells through GetNextParagraphOrTable. It stops at the end run or when no next paragraph
    /// is found.
    /// </summary>
    private void AnnotateUnderline(CommentAnchors anchors, string annotationType, Color color, double? underlineStrength)
    {
        Run startRun = anchors.StartPosition as Run;
        Paragraph paragraph = startRun.ParentParagraph;
        bool foundStart = false;

        while (paragraph != null)
        {
            // Paragraphs are skipped until the one that contains the start run. After that, every
            // run in each following paragraph is styled.
            if (foundStart || paragraph.Runs.Contains(startRun))
            {
                foreach (Run run in paragraph.Runs)
                {
                    if (run == startRun)
                        foundStart = true;

                    if (foundStart)
                    {
                        AnnotateRun(run, annotationType, color, underlineStrength);
                        if (run == anchors.EndPosition)
                            return;
                    }
                }
            }

            paragraph = GetNextParagraphOrTable(paragraph);
        }
    }

    /// <summary>
    /// Returns the argb color with alpha value from specified opacity
    /// </summary>
    /// <param name="opacity">If value is null 100% alpha value is assigned</param>
    private static Color GetColorWithAlphaFromOpacity(int? argb, double? opacity)
    {
        var alpha = 255;

        if (opacity.HasValue)
        {
            // Opacity is scaled to 0–255 and truncated, so 0.5 gives an alpha of 127. An opacity
            // outside 0..1 yields an alpha that Color.FromArgb rejects with ArgumentException.
            var alphaValue = opacity * 255;
            alpha = (int)alphaValue;
        }

        if (!argb.HasValue)
        {
            return Color.FromArgb(alpha, 0, 0, 0);
        }

        // The value is written as at least six hex digits and parsed as an HTML colour, so
        // 16711680 becomes "#FF0000", which is red. Only its red, green and blue channels are
        // kept.
        var colorHtml = ColorTranslator.FromHtml("#" + argb.Value.ToString("X6"));
        return Color.FromArgb(alpha, colorHtml.R, colorHtml.G, colorHtml.B);
    }
    #endregion

    #region ANNOTATE RUN METHODS
    private void AnnotateRun(Run run, string annotationType, Color annotationColor, double? annotationColorOpacity)
    {
        try
        {
            // A missing opacity means 1, and with 1 the blend below leaves the font colour
            // unchanged.
            double opacity = annotationColorOpacity.HasValue ? annotationColorOpacity.Value : 1;


            // Picks the colour behind the text. The run's highlight is used if set; otherwise the
            // shading background, then the page colour, and finally white. An all-zero ARGB value
            // counts as unset.
            Color pageBackColor = run.Font.HighlightColor;
            if (CompareColors(pageBackColor, Color.FromArgb(0, 0, 0, 0)))
            {
                if (CompareColors(((Node)run).Document.PageColor, Color.FromArgb(0, 0, 0, 0)))
                {
                    pageBackColor = Color.White;
                }
                else
                {
                    pageBackColor = ((Node)run).Document.PageColor;
                }

                Color cellsBackColor = run.Font.Shading.BackgroundPatternColor;
                if (!CompareColors(cellsBackColor, Color.FromArgb(0, 0, 0, 0)))
                {
                    pageBackColor = cellsBackColor;
                }
            }

            switch (annotationType)
            {
                case "Underline":
                    run.Font.Underline = Underline.Thick;
                    run.Font.UnderlineColor = annotationColor;
                    // Each channel moves from the font colour toward the background by (1 -
                    // opacity). For example, black text on white at opacity 0.25 gets R = 0 -
                    // (int)((0 - 255) * 0.75) = 191, and the alpha comes from the annotation
                    // colour.
                    run.Font.Color = Color.FromArgb(annotationColor.A, run.Font.Color.R - (int)((run.Font.Color.R - pageBackColor.R) * (1 - opacity)), run.Font.Color.G - (int)((run.Font.Color.G - pageBackColor.G) * (1 - opacity)), run.Font.Color.B - (int)((run.Font.Color.B - pageBackColor.B) * (1 - opacity)));
                    break;
                case "StrikeThrough":
                    run.Font.StrikeThrough = true;
                    run.Font.Color = Color.FromArgb(annotationColor.A, run.Font.Color.R - (int)((run.Font.Color.R - pageBackColor.R) * (1 - opacity)), run.Font.Color.G - (int)((run.Font.Color.G - pageBackColor.G) * (1 - opacity)), run.Font.Color.B - (int)((run.Font.Color.B - pageBackColor.B) * (1 - opacity)));
                    break;
                case "Redaction":
                    run.Font.HighlightColor = annotationColor;
                    run.Font.Color = annotationColor;
                    break;
            }
        }
        catch (Exception exception)
        {
            _logger.Trace(this._resources.Localize("UNKNOWN.FONT"), LogLevel2.Warning, exception);
        }
    }

    /// <summary>
    /// Compares the ARGB channels only, so a named colour matches an unnamed colour with the same
    /// channels, which Color's own equality does not do.
    /// </summary>
    private bool CompareColors(Color c1, Color c2)
    {

        if (c1.A == c2.A && c1.R == c2.R && c1.G == c2.G && c1.B == c2.B)
            return true;
        return false;
    }
    #endregion
}
