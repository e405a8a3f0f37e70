/*
 * Renders a tree of archive entries as a borderless document table, one row per node below the
 * root. Each row holds indent cells with line shapes that draw the branch connectors, then an
 * icon, the label and the size and modification date. Create builds the document with styles,
 * fonts and a page setup chosen from the tree's depth and returns a builder. BuildWithTitle writes
 * a title row and then the node rows in depth-first order, and GetDocument hands out the result.
 * Every helper works on the shared DocumentBuilder's current cell and paragraph, so each one sets
 * width, style and merge for the cell it has just opened. Icon sources gathered while rows are
 * written are released by Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fonts;
using ZenbeMex.Tables;
using HeightRule = ZenbeMex.HeightRule;

/// <summary>
/// Builds a document that shows a tree as an indented table.
/// </summary>
internal sealed class TreeReportBuilder : IDisposable
{
    /// <summary>
    /// Opaque connector color shared by all three line-drawing helpers.
    /// </summary>
    private static readonly Color HeaderFooterLineColor = Color.FromArgb(255, 242, 162, 162);
    /// <summary>
    /// Number format for the size column; see the static constructor.
    /// </summary>
    private static readonly NumberFormatInfo LayoutNumberFormat;
    private readonly Table table;
    private readonly DocumentBuilder builder;
    private readonly TreeNode<ArchiveEntry2> headerFooterTree;
    /// <summary>
    /// Greatest node depth in the tree. It sets how many padding cells each row needs so the size
    /// and date columns line up.
    /// </summary>
    private readonly int totalLevels;
    /// <summary>
    /// A set, so an icon source used by many rows is stored and disposed only once.
    /// </summary>
    private readonly HashSet<TextDocumentSource> cellImages = new HashSet<TextDocumentSource>();
    private readonly Document document;

    static TreeReportBuilder()
    {
        // The invariant culture's NumberFormatInfo is read-only, so it is cloned before the group
        // separator is replaced.
        LayoutNumberFormat = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
        LayoutNumberFormat.NumberGroupSeparator = StringTable.Lookup(678437205);
    }

    private TreeReportBuilder(DocumentBuilder builder, TreeNode<ArchiveEntry2> headerFooterTree)
    {
        this.builder = builder;
        this.headerFooterTree = headerFooterTree;
        this.totalLevels = headerFooterTree.TraverseFromRoot(TraversalOrder.BreadthFirst, SearchDirection.Forward).Max(x => x.GetDepth());
        // StartTable runs here, so every later write through the builder goes into this table.
        this.table = CreateTable(builder);
        this.document = this.builder.Document;
    }

    /// <summary>
    /// Gets the built document.
    /// </summary>
    /// <returns>
    /// The document that holds the table.
    /// </returns>
    public Document GetDocument()
    {
        return this.document;
    }

    /// <summary>
    /// Creates a builder for the specified tree.
    /// </summary>
    /// <param name="headerFooterTree">The tree to show.</param>
    /// <returns>The builder.</returns>
    internal static TreeReportBuilder Create(TreeNode<ArchiveEntry2> headerFooterTree)
    {
        Document doc = DocumentLoader5.CreateDocument(ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice());
        // Embedding TrueType and system fonts stores the fonts used inside the saved document.
        doc.FontInfos.EmbedTrueTypeFonts = true;
        doc.FontInfos.EmbedSystemFonts = true;
        SetStyles(doc.Styles);
        // FontSettings may be null, and SetFonts needs an instance to append its sources to.
        doc.FontSettings = doc.FontSettings ?? new ZenbeMex.Fonts.FontSettings();
        SetFonts(doc.FontSettings);

        DocumentBuilder builder = new DocumentBuilder(doc);
        // The depth is computed here as well because page setup happens before the constructor
        // computes totalLevels.
        SetPageSettings(builder, headerFooterTree.TraverseFromRoot(TraversalOrder.BreadthFirst, SearchDirection.Forward).Max(x => x.GetDepth()));

        return new TreeReportBuilder(builder, headerFooterTree);
    }

    /// <summary>
    /// Fills the table with the specified title and the tree rows.
    /// </summary>
    /// <param name="title">The title.</param>
    /// <returns>This builder.</returns>
    internal TreeReportBuilder BuildWithTitle(string title)
    {
        // The title row is written first, so it becomes table.FirstRow, which is marked as a
        // heading below.
        CreateInfoRows(title);

        // A fixed 16-point height matches the 16-point icons and full-height connector lines, so
        // vertical lines meet across rows. It is set after the title row has ended, so it applies
        // to the node rows.
        this.builder.RowFormat.Height = 16;
        this.builder.RowFormat.HeightRule = HeightRule.Exactly;
        builder.CellFormat.PreferredWidth = PreferredWidth.FromPoints(10);

        // The walk starts at the root's children, so the root gets no row and the title row stands
        // in for it. The dictionary maps each depth to whether the node last seen at that depth
        // has a following sibling.
        this.ProcessHeadersFooters(this.headerFooterTree.GetChildren(), new Dictionary<int, bool>());

        // Heading format makes the title row repeat at the top of every page the table spans.
        table.FirstRow.RowFormat.HeadingFormat = true;
        this.document.UpdatePageLayout();

        return this;
    }

    private void ProcessHeadersFooters(List<TreeNode<ArchiveEntry2>> nodes, IDictionary<int, bool> lastHeaderFooters)
    {
        foreach (TreeNode<ArchiveEntry2> node in nodes)
        {
            // Rows written later for this node's descendants read this entry to decide whether
            // their indent cell at this depth needs a vertical line.
            lastHeaderFooters[node.GetDepth()] = node.GetNextSibling() != null;

            // A directory's row is written before its children's rows. An entry that is neither a
            // directory nor a file gets no row, and its children are skipped.
            if (node.GetValue().IsDirectory())
            {
                this.ProcessHeadersFooters(node, lastHeaderFooters);
                this.ProcessHeadersFooters(node.GetChildren(), lastHeaderFooters);
                // After the subtree is written, the deepest recorded depth is dropped so rows of
                // later nodes no longer get an indent cell for it.
                lastHeaderFooters.Remove(lastHeaderFooters.Keys.Max());
            }

            if (node.GetValue().IsFile())
            {
                this.ProcessHeadersFooters(node, lastHeaderFooters);
            }
        }
    }

    //Adds the row of one tree node.
    private void ProcessHeadersFooters(TreeNode<ArchiveEntry2> node, IDictionary<int, bool> lastHeaderFooters)
    {
        // Writes one indent cell for each recorded depth. Example: a last child at depth 2 whose
        // depth-1 parent has a next sibling gets a full vertical line for depth 1 and an elbow for
        // depth 2.
        int deepestLevel = lastHeaderFooters.Keys.Max();
        foreach (int level in lastHeaderFooters.Keys)
        {
            bool hasNextSibling = lastHeaderFooters[level];
            if (level == deepestLevel)
            {
                if (hasNextSibling)
                {
                    DrawingLeftCorner(this.builder);
                }
                else
                {
                    DrawingTopCorner(this.builder);
                }
            }
            else if (hasNextSibling)
            {
                DrawingBottomCorner(this.builder);
            }
            else
            {
                AddEmptyCell(this.builder);
            }
        }

        ArchiveEntry2 entry = node.GetValue();
        // Files get an icon picked by file name, and directories get the fallback icon.
        TextDocumentSource entryImage = entry.IsFile() ? FileTypeMap.GetFileType(entry.GetFileName()) : FileTypeMap.FallbackFileType();
        // The source is kept so that Dispose can release it after the document no longer needs it.
        this.cellImages.Add(entryImage);
        InsertImage(this.builder, entryImage);
        InsertFieldTitle(this.builder, entry.GetLabel().GetText());
        // Writes totalLevels - depth + 1 cells that merge into the label cell. With totalLevels 3,
        // a depth-1 entry gets 3 and a depth-3 entry gets 1, so deeper rows trade padding for
        // indent cells and the columns stay aligned.
        for (int i = 0; i <= this.totalLevels - node.GetDepth(); i++)
        {
            AddLeftMarginalCell(this.builder);
        }

        // A size of 0 and a date of DateTime.MinValue both leave their cell empty but still add
        // it, which keeps the column count.
        InsertHeaderInfoField(this.builder, entry.GetSize());
        InsertHeaderInfoField(this.builder, entry.GetLastModified());
        EndRow(this.builder);
    }

    private static Table CreateTable(DocumentBuilder builder)
    {
        // Set before StartTable so that every cell's text uses this monospaced font.
        builder.Font.Name = "Courier New";

        Table resultTable = builder.StartTable();

        // With no borders, only the connector shapes are visible as lines.
        builder.CellFormat.Borders.LineWidth = 0;
        builder.CellFormat.Borders.LineStyle = LineStyle.None;
        builder.CellFormat.Borders.DistanceFromText = 0;
        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
        // Zero paragraph spacing keeps the content inside the fixed 16-point row height.
        builder.ParagraphFormat.SpaceAfter = 0;
        builder.ParagraphFormat.SpaceBefore = 0;

        // No wrapping keeps each label on one line, so every row stays one line high.
        builder.CellFormat.WrapText = false;
        return resultTable;
    }

    //Creates the title row.
    private void CreateInfoRows(string title)
    {
        // The title row uses the default file-type icon, which is also kept for disposal.
        TextDocumentSource userImage = FileTypeMap.DefaultFileType();
        this.cellImages.Add(userImage);
        InsertImage(this.builder, userImage);
        InsertFilenameTitle(this.builder, title);
        // The padding cells merge into the title cell, so the title spans the indentation area.
        for (int i = 0; i < this.totalLevels; i++)
        {
            AddLeftMarginalCell(this.builder);
        }

        // Column headings for size and date, read from the string table.
        InsertHeaderInfoField(this.builder, StringTable.Lookup(678662797));
        InsertLastHeaderInfoField(this.builder, StringTable.Lookup(678662803));
        EndRow(this.builder);
    }

    private static void InsertImage(DocumentBuilder builder, TextDocumentSource image)
    {
        builder.InsertCell();

        builder.CellFormat.PreferredWidth = PreferredWidth.FromPoints(16);
        // The icon is inserted as a 16-by-16-point image found by its source's name. The cast
        // throws InvalidCastException if the source does not derive from StreamDocumentBase.
        builder.InsertImage(((StreamDocumentBase)image).GetName(), RelativeHorizontalPosition.LeftMargin, 0, RelativeVerticalPosition.TopMargin, 0, 16, 16, WrapType.Square);

        // Keeps the image cell's paragraph at Normal instead of a style left over from the
        // previous cell.
        builder.ParagraphFormat.StyleIdentifier = StyleIdentifier.Normal;
    }

    //Inserts file name title to cell.
    private static void InsertFilenameTitle(DocumentBuilder builder, string title)
    {
        Cell currentCell = builder.InsertCell();
        builder.CellFormat.PreferredWidth = PreferredWidth.FromPercent(10);
        builder.ParagraphFormat.StyleIdentifier = StyleIdentifier.Heading3;
        builder.Write(title);
        // Starts a horizontal merge, and the padding cells that follow with CellMerge.Previous
        // join it.
        currentCell.CellFormat.HorizontalMerge = CellMerge.First;
    }

    //Inserts the entry title to cell.
    private static void InsertFieldTitle(DocumentBuilder builder, string title)
    {
        Cell currentCell = builder.InsertCell();
        builder.CellFormat.PreferredWidth = PreferredWidth.FromPercent(10);
        builder.ParagraphFormat.StyleIdentifier = StyleIdentifier.Subtitle;
        builder.Write(title);
        currentCell.CellFormat.HorizontalMerge = CellMerge.First;
    }

    //Inserts an info cell with text.
    private static void InsertHeaderInfoField(DocumentBuilder builder, string title)
    {
        Cell currentCell = builder.InsertCell();
        builder.CellFormat.PreferredWidth = PreferredWidth.Auto;
        builder.ParagraphFormat.StyleIdentifier = StyleIdentifier.Caption;
        // Setting no merge keeps this cell separate from the merged label span before it.
        currentCell.CellFormat.HorizontalMerge = CellMerge.None;
        builder.Write(title);
    }

    //Inserts an info cell with a number.
    private static void InsertHeaderInfoField(DocumentBuilder builder, ulong number)
    {
        Cell currentCell = builder.InsertCell();
        builder.CellFormat.PreferredWidth = PreferredWidth.Auto;
        builder.ParagraphFormat.StyleIdentifier = StyleIdentifier.Caption;
        currentCell.CellFormat.HorizontalMerge = CellMerge.None;
        if (number > 0)
        {
            // The custom "#,#" pattern groups digits in threes with the separator set in the
            // static constructor. Zero never reaches this line.
            builder.Write(number.ToString("#,#", LayoutNumberFormat));
        }
    }

    private static void InsertHeaderInfoField(DocumentBuilder builder, DateTime dateTime)
    {
        Cell currentCell = builder.InsertCell();
        builder.CellFormat.PreferredWidth = PreferredWidth.Auto;
        builder.ParagraphFormat.StyleIdentifier = StyleIdentifier.Caption;
        currentCell.CellFormat.HorizontalMerge = CellMerge.None;
        if (dateTime > DateTime.MinValue)
        {
            // The date is written as two-digit day, two-digit month and four-digit year separated
            // by dots.
            builder.Write(dateTime.ToString("dd.MM.yyyy", CultureInfo.CurrentCulture));
        }
    }

    private static void InsertLastHeaderInfoField(DocumentBuilder builder, string name)
    {
        Cell currentCell = builder.InsertCell();
        builder.CellFormat.PreferredWidth = PreferredWidth.Auto;
        builder.ParagraphFormat.StyleIdentifier = StyleIdentifier.Caption;
        currentCell.CellFormat.HorizontalMerge = CellMerge.None;
        builder.Write(name);
    }

    //Adds left marginal cell to row.
    private static void AddLeftMarginalCell(DocumentBuilder builder)
    {
        Cell currentCell = builder.InsertCell();
        builder.CellFormat.PreferredWidth = PreferredWidth.FromPoints(10);
        // Joins the previous cell, so it widens the merged span by 10 points instead of showing a
        // separate cell.
        currentCell.CellFormat.HorizontalMerge = CellMerge.Previous;
    }

    //Adds an empty indent cell to row.
    private static void AddEmptyCell(DocumentBuilder builder)
    {
        // An indent cell with no line, for an ancestor depth that has no later sibling.
        builder.InsertCell();
        builder.CellFormat.PreferredWidth = PreferredWidth.FromPoints(10);
        builder.ParagraphFormat.StyleIdentifier = StyleIdentifier.Normal;
    }

    //Draws a branch line to an entry that has a following sibling.
    private static void DrawingLeftCorner(DocumentBuilder builder)
    {
        builder.InsertCell();
        builder.CellFormat.PreferredWidth = PreferredWidth.FromPoints(10);

        // A full-height 16-point vertical line plus an 8-point stub at mid-height (Top 8) form a
        // tee: this entry is followed by a sibling.
        Shape leftShape = new Shape(builder.Document, ZenbeMex.Drawing.ShapeType.Line);
        leftShape.Width = 0;
        leftShape.Height = 16;
        leftShape.StrokeColor = HeaderFooterLineColor;
        leftShape.WrapType = ZenbeMex.Drawing.WrapType.Square;
        leftShape.StrokeWeight = 1.25;
        leftShape.Top = 0;
        builder.InsertNode(leftShape);

        Shape bottomShape = new ZenbeMex.Drawing.Shape(builder.Document, ZenbeMex.Drawing.ShapeType.Line);
        bottomShape.Width = 8;
        bottomShape.Height = 0;
        bottomShape.StrokeColor = HeaderFooterLineColor;
        bottomShape.WrapType = ZenbeMex.Drawing.WrapType.Square;
        bottomShape.StrokeWeight = 1.25;
        bottomShape.Left = 0;
        bottomShape.Top = 8;
        builder.InsertNode(bottomShape);

        builder.ParagraphFormat.StyleIdentifier = StyleIdentifier.Normal;
    }

    //Draws the branch line of the last entry on its level.
    private static void DrawingTopCorner(DocumentBuilder builder)
    {
        builder.InsertCell();
        builder.CellFormat.PreferredWidth = PreferredWidth.FromPoints(10);

        // A half-height vertical line that stops at the 8-point stub forms an elbow: this entry is
        // the last on its level.
        Shape leftShape = new Shape(builder.Document, ZenbeMex.Drawing.ShapeType.Line);
        leftShape.Width = 0;
        leftShape.Height = 8;
        leftShape.StrokeColor = HeaderFooterLineColor;
        leftShape.WrapType = ZenbeMex.Drawing.WrapType.Square;
        leftShape.StrokeWeight = 1.25;
        leftShape.Top = 0;
        builder.InsertNode(leftShape);

        Shape bottomShape = new ZenbeMex.Drawing.Shape(builder.Document, ZenbeMex.Drawing.ShapeType.Line);
        bottomShape.Width = 7;
        bottomShape.Height = 0;
        bottomShape.StrokeColor = HeaderFooterLineColor;
        bottomShape.WrapType = ZenbeMex.Drawing.WrapType.Square;
        bottomShape.StrokeWeight = 1.25;
        bottomShape.Left = 0;
        bottomShape.Top = 8;
        builder.InsertNode(bottomShape);

        builder.ParagraphFormat.StyleIdentifier = StyleIdentifier.Normal;
    }

    //Draws a vertical line.
    private static void DrawingBottomCorner(DocumentBuilder builder)
    {
        builder.InsertCell();
        builder.CellFormat.PreferredWidth = PreferredWidth.FromPoints(10);

        // Only a full-height line, which continues an ancestor's branch past this row.
        Shape leftShape = new Shape(builder.Document, ZenbeMex.Drawing.ShapeType.Line);
        leftShape.Width = 0;
        leftShape.Height = 16;
        leftShape.StrokeColor = HeaderFooterLineColor;
        leftShape.WrapType = ZenbeMex.Drawing.WrapType.Square;
        leftShape.StrokeWeight = 1.25;
        leftShape.Top = 0;
        builder.InsertNode(leftShape);

        builder.ParagraphFormat.StyleIdentifier = StyleIdentifier.Normal;
    }

    //Completes row of table.
    private static void EndRow(DocumentBuilder builder)
    {
        builder.EndRow();
    }

    //Sets default style table params.
    private static void SetStyles(StyleCollection documentStyles)
    {
        // Caption styles the size and date cells: 9-point italic, right-aligned.
        Style footerStyle = documentStyles[StyleIdentifier.Caption];
        footerStyle.Font.Size = 9;
        footerStyle.Font.Bold = false;
        footerStyle.Font.Italic = true;
        footerStyle.ParagraphFormat.Alignment = ParagraphAlignment.Right;

        // Subtitle styles the entry labels, and Heading3 styles the title.
        Style fieldTitleStyle = documentStyles[StyleIdentifier.Subtitle];
        fieldTitleStyle.ParagraphFormat.Alignment = ParagraphAlignment.Left;
        fieldTitleStyle.Font.Size = 11;

        Style normalStyle = documentStyles[StyleIdentifier.Normal];
        normalStyle.Font.Size = 10;

        Style titleStyle = documentStyles[StyleIdentifier.BookTitle];
        titleStyle.Font.Name = "Arial";
    }

    //Applies page settings.
    private static void SetPageSettings(DocumentBuilder builder, int totalLevels)
    {
        builder.PageSetup.LeftMargin = ConvertUtil.MillimeterToPoint(15);
        builder.PageSetup.RightMargin = ConvertUtil.MillimeterToPoint(10);
        builder.PageSetup.TopMargin = ConvertUtil.MillimeterToPoint(10);
        builder.PageSetup.BottomMargin = ConvertUtil.MillimeterToPoint(10);

        // Depth picks paper and orientation. 50 gives A4 portrait, 100 gives A4 landscape, 150
        // gives A3 portrait and 200 gives A3 landscape.
        bool isLandscape = totalLevels > 120;

        bool applyLandscapePaperSize;
        if (isLandscape)
        {
            applyLandscapePaperSize = totalLevels > 180;
        }
        else
        {
            applyLandscapePaperSize = totalLevels > 70;
        }

        builder.PageSetup.PaperSize = isLandscape ? PaperSize.A3 : PaperSize.A4;
        builder.PageSetup.Orientation = applyLandscapePaperSize ? Orientation.Landscape : Orientation.Portrait;
    }

    private static void SetFonts(ZenbeMex.Fonts.FontSettings fontSettings)
    {
        FontSourceBase[] sources = fontSettings.GetFontsSources();
        MemoryFontSource arialFont = new MemoryFontSource(ResourceStrings.GetBinaryResourceA());
        MemoryFontSource noto = new MemoryFontSource(ResourceStrings.GetBinaryResourceB());

        // The two in-memory fonts are appended after the existing sources, which stay in the list.
        List<FontSourceBase> sourceList = new List<FontSourceBase>(sources)
        {
            arialFont,
            noto
        };
        fontSettings.SetFontsSources(sourceList.ToArray());
    }

    public void Dispose()
    {
        // Each distinct icon source is disposed once, and clearing the set makes a second Dispose
        // do nothing. The document itself is not disposed here.
        if (this.cellImages.Count > 0)
        {
            foreach (TextDocumentSource viewImage in this.cellImages)
                viewImage.Dispose();

            this.cellImages.Clear();
        }
    }
}
