/*
 * Applies serializer requests to a word-processing document tree: inserting text, HTML,
 * hyperlinks, bookmarks, images and whole documents, building charts, moving or removing node
 * ranges, and reading table cell layout. Insertions that land mid-paragraph follow one pattern:
 * SplitParagraphAt splits the paragraph at the target node, the content goes in, and
 * MergeParagraph joins the pieces back together. Chart calls share the chartShape and
 * seriesHandlers fields, so they must run in order: BeginChart, then points, colors or series
 * removal, then EndChart or Reset, and finally ReleaseChart. GetBuilder picks the builder for each
 * call, so nodes from another document are edited with the tree editor's builder.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Loading;
using ZenbeMex.Markup;
using ZenbeMex.Tables;

internal sealed partial class DocumentEditor : ISerializer {
    private readonly DocumentBuilder builder;
    private readonly DocumentTreeEditor treeEditor;
    /// <summary>
    /// Set through SetEnabled and reported by IsEnabled; it is also passed to protection processing
    /// when a document is imported.
    /// </summary>
    private bool enabled;
    /// <summary>
    /// Chart state shared between BeginChart and ReleaseChart; the handler array may hold null
    /// entries for series that have no handler.
    /// </summary>
    private Shape chartShape;
    private ShapeHandler[] seriesHandlers;

    internal DocumentEditor(Document document, DocumentTreeEditor treeEditor) {
        builder = new DocumentBuilder(document);
        this.treeEditor = treeEditor;
    }

    void ISerializer.SetEnabled(bool enabled) {
        this.enabled = enabled;
    }

    string ISerializer.ValidateRange(NodeRange2 range) {
        Node start = (Node)range.Start;
        Node end = (Node)range.End;
        // A result of 0 means the start and end nodes sit in different stories or in cells of
        // different tables; a null return means the range is accepted.
        if (NodeRelocatorBase.ClassifyMove(start, end, range.IncludesEnd) == 0) {
            return "Can not copy or remove document contents between different stories or cells of different tables.";
        }
        return null;
    }

    void ISerializer.CopyRange(NodeRange2 range, IDictionary nodeMap, object state) {
        Node start = (Node)range.Start;
        Node end = (Node)range.End;
        NodeRangeMover.MoveBetween(start, end, nodeMap, treeEditor, range.IncludesEnd);
    }

    void ISerializer.InsertText(object target, object value, bool isHtml) {
        // A null value is written as empty text instead of failing.
        string text = value != null ? value.ToString() : string.Empty;
        Node node = (Node)target;
        DocumentBuilder nodeBuilder = GetBuilder(node);
        // HTML would start new paragraphs at the node, so the paragraph is split first and
        // rejoined afterwards, with the font at the split carried onto the joined text (skipFont
        // false).
        if (isHtml) {
            SplitParagraphAt(node, nodeBuilder);
            nodeBuilder.InsertHtml(text, true);
            MergeParagraph(node, false, nodeBuilder);
            return;
        }
        nodeBuilder.MoveTo(node);
        nodeBuilder.Write(text);
    }

    void ISerializer.SetImage(object target, FitMode fitMode, byte[] imageBytes) {
        SetImageBytes(target, fitMode, imageBytes);
    }

    void ISerializer.SetImage(object target, FitMode fitMode, Stream imageStream) {
        Shape shape = (Shape)target;
        if (imageStream != null) {
            // The stream is disposed here, so the caller gives up ownership; a null stream clears
            // the image instead.
            using (imageStream) {
                shape.ImageData.SetImage(StreamConversions.NormalizeStreamPosition(imageStream));
            }
        } else {
            shape.ImageData.SetImage((Stream)null);
        }
        FitImage(shape, fitMode);
    }

    void ISerializer.SetImage(object target, FitMode fitMode, System.Drawing.Image image) {
        Shape shape = (Shape)target;
        shape.ImageData.SetImage(image);
        FitImage(shape, fitMode);
    }

    bool ISerializer.SetImage(object target, FitMode fitMode, string imageUri) {
        byte[] imageBytes = DocumentBytesLoader.ConvertToBytes(imageUri, builder.Document);
        // Null means the URI could not be turned into bytes; the shape keeps its old image and the
        // caller gets false.
        if (imageBytes == null) {
            return false;
        }
        SetImageBytes(target, fitMode, imageBytes);
        return true;
    }

    private static void SetImageBytes(object target, FitMode fitMode, byte[] imageBytes) {
        Shape shape = (Shape)target;
        shape.ImageData.ImageBytes = imageBytes;
        FitImage(shape, fitMode);
    }

    private static void FitImage(Shape shape, FitMode fitMode) {
        // With FitMode.None, or when the shape has no image data, the shape keeps its size.
        if (fitMode == FitMode.None || !shape.ImageData.HasImage) {
            return;
        }
        ImageSize imageSize = shape.ImageData.ImageSize;
        fitMode = ResolveFitMode(fitMode, shape, imageSize);
        switch (fitMode) {
        case FitMode.KeepWidth:
            // Scales the height to keep the image's aspect ratio: a 200-point-wide shape with a
            // 400 x 300 image gets height 200 / 400 * 300 = 150.
            shape.Height = shape.Width / imageSize.WidthPoints * imageSize.HeightPoints;
            return;
        case FitMode.KeepHeight:
            shape.Width = shape.Height / imageSize.HeightPoints * imageSize.WidthPoints;
            return;
        case FitMode.ActualSize:
            // The image's natural size is used, but capped by LimitSize so neither side exceeds
            // 1584 points.
            PageSize2 size = LimitSize(imageSize.WidthPoints, imageSize.HeightPoints);
            shape.Width = size.Width;
            shape.Height = size.Height;
            return;
        case FitMode.FitToShape:
            shape.ImageData.FitImageToShape();
            return;
        default:
            // Auto has already been resolved to a concrete mode, so only values outside these
            // cases reach this branch.
            throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Shrinks a size proportionally so its larger side is 1584 points. For example, 3168 x 792
    /// gives ratios 2 and 0.5; the width wins, so the result is 1584 x 1584 * (0.5 / 2) = 1584 x
    /// 396.
    /// </summary>
    private static PageSize2 LimitSize(double width, double height) {
        if (width <= 1584d && height <= 1584d) {
            return new PageSize2(width, height);
        }
        PageSize2 size = new PageSize2();
        double widthRatio = width / 1584d;
        double heightRatio = height / 1584d;
        if (widthRatio > heightRatio) {
            size.Height = 1584d * (heightRatio / widthRatio);
            size.Width = 1584d;
        } else {
            size.Width = 1584d * (widthRatio / heightRatio);
            size.Height = 1584d;
        }
        return size;
    }

    /// <summary>
    /// For Auto, it keeps the dimension the image overflows by the larger factor. An image that
    /// fits inside the shape keeps its actual size. For example, a 300 x 200 image in a 100 x 100
    /// shape overflows height by 2 and width by 3, so KeepWidth is returned.
    /// </summary>
    private static FitMode ResolveFitMode(FitMode fitMode, Shape shape, ImageSize imageSize) {
        if (fitMode != FitMode.Auto) {
            return fitMode;
        }
        if (imageSize.HeightPoints > shape.Height) {
            if (imageSize.WidthPoints > shape.Width) {
                if (!(imageSize.HeightPoints / shape.Height > imageSize.WidthPoints / shape.Width)) {
                    return FitMode.KeepWidth;
                }
                return FitMode.KeepHeight;
            }
            return FitMode.KeepHeight;
        }
        if (!(imageSize.WidthPoints > shape.Width)) {
            return FitMode.ActualSize;
        }
        return FitMode.KeepWidth;
    }

    void ISerializer.InsertHyperlink(object target, string address, string displayText) {
        Node node = (Node)target;
        DocumentBuilder nodeBuilder = GetBuilder(node);
        nodeBuilder.MoveTo(node);
        bool isBookmark = IsBookmarkLink(address, node.Document);
        if (isBookmark) {
            // Bookmark names get the same whitespace-to-underscore conversion as InsertBookmark,
            // so the link target matches the bookmark that was created.
            address = ToBookmarkName(address);
        }
        ZenbeMex.Font font = nodeBuilder.Font;
        // After applying the Hyperlink style, underline and color are copied from that style's
        // font so that direct formatting at the insertion point cannot override the link's look.
        // Each is written only when it differs.
        font.StyleIdentifier = StyleIdentifier.Hyperlink;
        ZenbeMex.Font styleFont = font.Style.Font;
        if (font.Underline != styleFont.Underline) {
            font.Underline = styleFont.Underline;
        }
        if (!ColorComparison.AreColorsEqual(font.Color, styleFont.Color)) {
            font.Color = styleFont.Color;
        }
        nodeBuilder.InsertHyperlink(displayText, address, isBookmark);
    }

    void ISerializer.ReadPair(object target, string value, string displayText) {
        // The target is resolved to a structured document tag through FindFootnoteNode; the cast
        // throws if another node type is found. Each call appends one display-text/value entry to
        // its list items.
        SdtListItemCollection items = ((StructuredDocumentTag)DocumentTreeEditor.FindFootnoteNode((Node)target)).ListItems;
        items.Add(new SdtListItem(displayText, value));
    }

    /// <summary>
    /// Replaces each whitespace character with '_' and keeps the length, so "My Mark" becomes
    /// "My_Mark".
    /// </summary>
    private static string ToBookmarkName(string name) {
        StringBuilder result = new StringBuilder(name);
        for (int i = 0; i < result.Length; i++) {
            if (TextUtilities.IsWhiteSpace((int)result[i])) {
                result[i] = '_';
            }
        }
        return result.ToString();
    }

    void ISerializer.InsertBookmark(NodeRange2 range, string name) {
        name = ToBookmarkName(name);
        Node start = (Node)range.Start;
        Node end = (Node)range.End;
        // The start marker goes just before the range's first node and the end marker just after
        // its last node, so both boundary nodes lie inside the bookmark.
        BookmarkStart bookmarkStart = new BookmarkStart(start.Document, name);
        start.ParentNode.InsertBefore(bookmarkStart, start);
        BookmarkEnd bookmarkEnd = new BookmarkEnd(end.Document, name);
        end.ParentNode.InsertAfter(bookmarkEnd, end);
    }

    void ISerializer.MarkListItems(IEnumerable nodes, bool updateNumbering) {
        foreach (Node node in nodes) {
            MarkListItem(node);
        }
        if (updateNumbering) {
            // Renumbering runs once over the whole document after all paragraphs are marked, not
            // once per node.
            ListNumberingVisitor.Process(builder.Document);
        }
    }

    private static void MarkListItem(Node node) {
        // Each node's parent must be a Paragraph or null; any other parent type makes the cast
        // throw. Only paragraphs that are list items get CustomNodeId 1.
        Paragraph paragraph = (Paragraph)node.ParentNode;
        if (paragraph != null) {
            if (paragraph.ListFormat.IsListItem) {
                paragraph.CustomNodeId = 1;
            }
        }
    }

    void ISerializer.SetChecked(object target, bool isChecked) {
        StructuredDocumentTag tag = (StructuredDocumentTag)(Node)target;
        tag.Checked = isChecked;
    }

    void ISerializer.BeginChart(object target, SeriesFlags[] seriesFlags) {
        chartShape = (Shape)target;
        // One handler is created per entry in seriesFlags; null entries are skipped here and in
        // EndChart.
        seriesHandlers = ShapeHandler.CreateHandlers(chartShape, seriesFlags);
        foreach (ShapeHandler handler in seriesHandlers) {
            if (handler != null) {
                handler.Prepare();
            }
        }
    }

    void ISerializer.AddChartPoint(int seriesIndex, object category, object value, object label, System.Drawing.Color color) {
        // The handler at seriesIndex must exist: unlike the loops, these calls do not check for
        // null entries.
        ShapeHandler handler = seriesHandlers[seriesIndex];
        handler.AddPoint(category, value, label, color);
    }

    void ISerializer.SetSeriesColor(int seriesIndex, System.Drawing.Color color) {
        ShapeHandler handler = seriesHandlers[seriesIndex];
        handler.SetColor(color);
    }

    void ISerializer.EndChart() {
        foreach (ShapeHandler handler in seriesHandlers) {
            if (handler != null) {
                handler.Complete();
            }
        }
        // After the handlers complete, the tree editor deletes the shape that served as the chart
        // source. Reset removes it instead by unlinking it from the tree editor and detaching it.
        treeEditor.DeleteNode(chartShape);
    }

    void ISerializer.RemoveSeries(int seriesIndex) {
        ChartSeriesHelper.RemoveSeriesAt(chartShape, seriesIndex);
    }

    void ISerializer.Reset() {
        treeEditor.UnlinkNode(chartShape);
        chartShape.Remove();
    }

    void ISerializer.ReleaseChart() {
        // Clearing the shared fields ends the chart sequence; the next chart calls need a fresh
        // BeginChart.
        chartShape = null;
        seriesHandlers = null;
    }

    object ISerializer.GetTargetNode(LabelType labelType, object target) {
        Node node = (Node)target;
        return TableCellNavigator.GetTargetNode(labelType, node);
    }

    void ISerializer.MoveNodes(object start, object end) {
        NodeMover.MoveNodeRange((Node)start, (Node)end, false);
    }

    void ISerializer.MoveRange(NodeRange2 range, object state) {
        Node start = (Node)range.Start;
        Node end = (Node)range.End;
        NodeMover.MoveNodeRange(start, end, range.IncludesEnd);
    }

    void ISerializer.ReadNode(NodeRange2 range) {
        Node start = (Node)range.Start;
        Node end = (Node)range.End;
        // Only the two boundary nodes are removed, and end is removed only when it is a different,
        // non-null node; nodes between them stay in place.
        start.Remove();
        if (end != null) {
            if (end != start) {
                end.Remove();
            }
        }
    }

    void ISerializer.SetBackground(NodeRange2 range, System.Drawing.Color color) {
        Node start = (Node)range.Start;
        Node end = (Node)range.End;
        BackgroundPropagator.Apply(start, end, ArgbColor3.FromColor(color));
    }

    void ISerializer.Dispose() {
        treeEditor.RemoveStaleEntries();
    }

    bool ISerializer.InsertDocument(object target, byte[] documentBytes, ImportMode importMode, object protection) {
        ArgumentGuard.NotNull(documentBytes, "documentBytes");
        // The wrapping MemoryStream is disposed by ImportFromStream.
        return ImportFromStream(target, new MemoryStream(documentBytes), importMode, protection);
    }

    bool ISerializer.InsertDocument(object target, Stream documentStream, ImportMode importMode, object protection) {
        ArgumentGuard.NotNull(documentStream, "documentStream");
        return ImportFromStream(target, documentStream, importMode, protection);
    }

    bool ISerializer.InsertDocument(object target, object document, ImportMode importMode, object protection) {
        ArgumentGuard.NotNull(document, "document");
        return ImportDocument(target, (Document)document, importMode, protection);
    }

    ImportResult ISerializer.InsertDocument(object target, string documentUri, ImportMode importMode, object protection) {
        ArgumentGuard.NotNull(documentUri, "documentUri");
        Stream documentStream = null;
        try {
            documentStream = EmbeddedResources.Open(documentUri);
        } catch {
            return ImportResult.LoadFailed;
        }
        if (!ImportFromStream(target, documentStream, importMode, protection)) {
            return ImportResult.ProtectionFailed;
        }
        return ImportResult.Success;
    }

    private bool ImportFromStream(object target, Stream documentStream, ImportMode importMode, object protection) {
        Document document;
        // The stream is disposed once loading ends, including a stream supplied by the caller.
        using (documentStream) {
            document = new Document(StreamConversions.NormalizeStreamPosition(documentStream), CreateLoadOptions());
        }
        return ImportDocument(target, document, importMode, protection);
    }

    private bool ImportDocument(object target, Document document, ImportMode importMode, object protection) {
        Node node = (Node)target;
        bool result = true;
        // Protection processing sets the return value, but the document is inserted even when it
        // fails.
        if (protection != null) {
            DocumentProtection documentProtection = new DocumentProtection();
            result = documentProtection.Process(document, protection, enabled);
        }
        DocumentBuilder nodeBuilder = GetBuilder(node);
        // The target's paragraph is split so the imported content lands at the node.
        // MergeParagraph then rejoins the paragraphs with skipFont true, keeping the imported
        // formatting.
        SplitParagraphAt(node, nodeBuilder);
        ImportFormatOptions options = new ImportFormatOptions();
        options.AdjustSentenceAndWordSpacing = true;
        nodeBuilder.InsertDocument(document, ToImportFormatMode(importMode), options);
        MergeParagraph(node, true, nodeBuilder);
        return result;
    }

    private static ImportFormatMode ToImportFormatMode(ImportMode importMode) {
        switch (importMode) {
        case ImportMode.UseDestinationStyles:
            return ImportFormatMode.UseDestinationStyles;
        case ImportMode.KeepSourceFormatting:
            return ImportFormatMode.KeepSourceFormatting;
        case ImportMode.KeepDifferentStyles:
            return ImportFormatMode.KeepDifferentStyles;
        default:
            throw new InvalidOperationException("Wrong import format mode.");
        }
    }

    private DocumentBuilder GetBuilder(Node node) {
        // A node belonging to a different document is edited with the tree editor's builder,
        // because the stored builder only edits its own document.
        if (node.Document != builder.Document) {
            return treeEditor.GetDocumentBuilder();
        }
        return builder;
    }

    private void SplitParagraphAt(Node node, DocumentBuilder nodeBuilder) {
        CompositeNode paragraph = node.ParentNode;
        // The new paragraph is placed before the original one. The loop then moves the new
        // paragraph's trailing children, one by one, to the front of the original paragraph,
        // stopping after the target node itself has moved. This leaves the node and whatever
        // followed it at the start of the original paragraph.
        nodeBuilder.MoveTo(node);
        Paragraph inserted = nodeBuilder.InsertParagraph();
        paragraph.ParentNode.InsertBefore(inserted, paragraph);
        WordNodeHelpers.PrependChildrenFrom(paragraph, inserted);
        bool reachedNode;
        do {
            reachedNode = inserted.LastChild == node;
            paragraph.PrependChild(inserted.LastChild);
        } while (!reachedNode);
        // The builder is left in the new, earlier paragraph, ready for the inserted content.
        nodeBuilder.MoveTo(inserted);
    }

    private static void MergeParagraph(Node node, bool skipFont, DocumentBuilder nodeBuilder) {
        Paragraph paragraph = (Paragraph)node.ParentNode;
        Paragraph previous = paragraph.PreviousSibling as Paragraph;
        // With no preceding paragraph there is nothing to join, and the paragraph stays as it is.
        if (previous == null) {
            return;
        }
        WordNodeHelpers.AppendChildrenFrom(paragraph, previous);
        if (!skipFont) {
            nodeBuilder.MoveTo(paragraph);
            // The builder font captured at the start of the later paragraph is restored at the
            // earlier one, so text written afterwards keeps the formatting from the split point.
            nodeBuilder.PushFont();
            nodeBuilder.MoveTo(previous);
            nodeBuilder.PopFont();
        }
        paragraph.Remove();
    }

    private LoadOptions CreateLoadOptions() {
        LoadOptions options = new LoadOptions();
        // The new load options take the target document's resource loading callback, so resources
        // in the loaded document go through the same callback.
        if (!((object)options).Equals(builder.Document)) {
            options.ResourceLoadingCallback = builder.Document.ResourceLoadingCallback;
        }
        return options;
    }

    object ISerializer.GetParent(object target) {
        return TableCellNavigator.GetParentNode((Node)target);
    }

    object ISerializer.Decode(object target) {
        return TableCellNavigator.GetContainingCell((Node)target);
    }

    void ISerializer.RemoveParagraph(object target) {
        Paragraph paragraph = (Paragraph)target;
        // The paragraph is removed only when it has a document ancestor, is not the only paragraph
        // in its cell, and holds no page break.
        if (!WordNodeHelpers.HasNoDocumentAncestor(paragraph)) {
            if (!WordNodeHelpers.IsSingleParagraphCell(paragraph) && !WordNodeHelpers.HasPageBreak(paragraph)) {
                paragraph.Remove();
            }
        }
    }

    void ISerializer.Unregister(object table) {
        ((Table)table).ConvertToHorizontallyMergedCells();
    }

    void ISerializer.ReadFlag(object cell, object otherCell, bool merge) {
        Cell first = (Cell)cell;
        Cell second = (Cell)otherCell;
        WordNodeHelpers.SetMergeState(first, second, merge);
    }

    string ISerializer.TypeName(object cell) {
        string cellMark = ControlChar.Cell;
        int markLength = cellMark.Length;
        StringBuilder text = new StringBuilder();
        for (Node child = ((Cell)cell).FirstChild; child != null; child = child.NextSibling) {
            text.Append(child.GetText());
        }
        // Cell text ends with the cell mark, so that many characters are cut from the end. The
        // concatenated text must be at least as long as the mark, or Replace throws.
        text.Replace(cellMark, string.Empty, text.Length - markLength, markLength);
        return text.ToString();
    }

    int ISerializer.GetRowIndex(object cell) {
        return WordNodeHelpers.GetRowIndex(((Cell)cell).ParentRow);
    }

    int ISerializer.Count(object cell) {
        // Returns the cell's position within its row, although the member is named Count. Index
        // and Depth return the cell's vertical and horizontal span.
        return WordNodeHelpers.GetCellIndex((Cell)cell);
    }

    int ISerializer.Index(object cell) {
        return WordNodeHelpers.GetVerticalSpan((Cell)cell);
    }

    int ISerializer.Depth(object cell) {
        return WordNodeHelpers.GetHorizontalSpan((Cell)cell);
    }

    object ISerializer.GetTable(object cell) {
        return ((Cell)cell).ParentRow.ParentTable;
    }

    object ISerializer.Convert(object table) {
        // Returns the table that encloses this table, which is null for a table that is not
        // nested.
        return ((Table)table).GetAncestor(NodeType.Table);
    }

    void ISerializer.WriteBold(object target, string text) {
        Node node = (Node)target;
        DocumentBuilder nodeBuilder = GetBuilder(node);
        nodeBuilder.MoveTo(node);
        nodeBuilder.Font.Bold = true;
        nodeBuilder.Write(text);
        // The bold setting stays on the builder font, so later writes through the same builder are
        // bold too.
        DocumentTreeEditor.DetachFromAncestor(node);
    }

    ISerializerHook ISerializer.GetHook() {
        return null;
    }

    Type ISerializer.TargetType() {
        return typeof(Document);
    }

    bool ISerializer.IsEnabled() {
        return enabled;
    }

    object ISerializer.GetDocument() {
        return builder.Document;
    }

    /// <summary>
    /// A mutable width and height pair in points, filled in by LimitSize.
    /// </summary>
    private sealed class PageSize2 {
        private double width;
        private double height;

        internal PageSize2() {
        }

        internal PageSize2(double width, double height) {
            Width = width;
            Height = height;
        }

        internal double Width {
            get { return width; }
            set { width = value; }
        }

        internal double Height {
            get { return height; }
            set { height = value; }
        }
    }
}
