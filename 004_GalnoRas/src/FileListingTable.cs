using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Globalization;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;
using ZenbeMex.Fonts;

/// <summary>
/// ZenbeMex helper class which is used to create ZenbeMex document which represents package structure.
/// </summary>
internal sealed class FileListingTable : IDisposable
{
    // Attributes
    private readonly Table _tableContent = null;
    private readonly DocumentBuilder _builder = null;

    private readonly TreeNode7<ZipEntryKey> _resultTree = null;
    private readonly int _depth = 0;

    private readonly Document _document = null;
    /// <summary>
    /// A set, so an icon that counts as equal to one already added is kept and disposed once.
    /// </summary>
    private readonly HashSet<SvgDocument> _images = new HashSet<SvgDocument>();
    /// <summary>
    /// Opaque colour shared by every tree connector line.
    /// </summary>
    private static readonly Color Meta = Color.FromArgb(255, 242, 162, 162);
    /// <summary>
    /// Built once and shared by all size cells.
    /// </summary>
    private static readonly NumberFormatInfo NumberFormat = AssignNumberFormat();

    /// <summary>
    /// This method creates instance of <see cref="FileListingTable"/>, calculates depth of the package tree
    /// and starts the table of the document.
    /// </summary>
    /// <param name="builder">Instance of ZenbeMex - <see cref="DocumentBuilder"/> - builder for word document.</param>
    /// <param name="rootFolderNode">Key class which has all data of package. Based on it document will be filled with content.</param>
    private FileListingTable(DocumentBuilder builder, TreeNode7<ZipEntryKey> rootFolderNode)
    {

        _builder = builder;
        _resultTree = rootFolderNode;
        // The deepest level of any node. The heading row gets this many filler cells, and each row
        // gets depth minus its own level plus one.
        _depth = _resultTree.TraverseFromRoot(TraversalOrder.BreadthFirst, SearchDirection.Forward).Max(e => e.GetLevel());
        _tableContent = CreateTable(builder);
        _document = _builder.Document;
    }

    /// <summary>
    /// Interface method to imeplement <see cref="IDisposable"/>
    /// </summary>
    public void Dispose()
    {
        // Disposes every icon written into the document. The set is then cleared, so a second call
        // does nothing.
        if (_images.Count > 0)
        {
            foreach (var image in _images)
            {
                image.Dispose();
            }
            _images.Clear();
        }
    }

    /// <summary>
    /// This method returns instance of ZenbeMex <see cref="Document"/>.
    /// </summary>
    /// <returns></returns>
    public Document GetDocument()
    {
        return _document;
    }

    /// <summary>
    /// This method create instance of <see cref="FileListingTable"/> and prepares the document for package data. 
    /// Result file will be in word format.
    /// </summary>
    /// <param name="rootFolderNode">Key class which has all data of package. Based on it document will be filled with content.</param>
    /// <returns>Instance of <see cref="FileListingTable"/></returns>
    internal static FileListingTable Create(TreeNode7<ZipEntryKey> rootFolderNode)
    {
        // Create is the only way to get an instance. After it come Build, then GetDocument, then
        // Dispose.
        Document document = DocumentFactory5.OpenDocument(LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice());

        // Embed TrueType fonts
        document.FontInfos.EmbedTrueTypeFonts = true;
        // System fonts are embedded as well, so the saved file carries the glyphs it was laid out
        // with.
        document.FontInfos.EmbedSystemFonts = true;
        var styles = document.Styles;
        PrepareFonts(styles);
        if (document.FontSettings == null)
        {
            document.FontSettings = new FontSettings();
        }
        PrepareFonts(document.FontSettings);
        var builder = new DocumentBuilder(document);
        // The page size is chosen from the deepest tree level before any content is written.
        PrepareFonts(builder, rootFolderNode.TraverseFromRoot(TraversalOrder.BreadthFirst, SearchDirection.Forward).Max(e => e.GetLevel()) * 10);
        return new FileListingTable(builder, rootFolderNode);
    }

    /// <summary>
    /// This methods adds the bundled fonts to the font sources of ZenbeMex
    /// </summary>
    /// <param name="settings">Current ZenbeMex font settings</param>
    private static void PrepareFonts(FontSettings settings)
    {
        var sources = settings.GetFontsSources();
        var arialSource = new MemoryFontSource(ArchiveResources.FontArial());
        var robotoSource = new MemoryFontSource(ArchiveResources.FontRobotoRegular());

        // The bundled Arial and Roboto are appended after the existing sources, so those sources
        // keep priority.
        var sourceList = new List<FontSourceBase>(sources) { arialSource, robotoSource };
        settings.SetFontsSources(sourceList.ToArray());
    }

    /// <summary>
    /// This method initialize and fill file with package data.
    /// </summary>
    /// <param name="title">Text which future document will represents as heading</param>
    internal FileListingTable Build(string title)
    {
        // The heading has to be the first row, because the first row is marked as the heading row
        // below.
        WriteHeading(title);
        // Settings for package rows
        _builder.RowFormat.Height = 16;
        _builder.RowFormat.HeightRule = HeightRule.Exactly;
        _builder.CellFormat.PreferredWidth = PreferredWidth.FromPoints(10.0);
        // Rows start at the root's children. The root itself has no row; the title row takes its
        // place.
        WriteNode(_resultTree.GetChildList(), new Dictionary<int, bool>());
        // Repeats the title row at the top of every page the table spans.
        _tableContent.FirstRow.RowFormat.HeadingFormat = true;

        // Rebuilds the layout so that rendering or saving reflects the content just written.
        _document.UpdatePageLayout();
        return this;
    }

    /// <summary>
    /// This method initiates structure within a file using <see cref="DocumentBuilder"/>.
    /// It creates table with indents to represent hierarchy of package.
    /// </summary>
    /// <param name="nodes">Collection of folders and files which has current folder.</param>
    /// <param name="treeMetaInfo">Metainformation about elements of previous levels. 
    /// Dictionary contains index of each level as key and is there next element after current on this level as value.</param>
    private void WriteNode(IList<TreeNode7<ZipEntryKey>> nodes, IDictionary<int, bool> treeMetaInfo)
    {
        foreach (var node in nodes)
        {
            // Must be set before the row is written and before recursing. The row and all
            // descendant rows read this flag to pick the connector for this level.
            treeMetaInfo[node.GetLevel()] = (node.GetNextSibling() != null);
            // Only folders and entries for which IsEncrypted is true get a row. Only folders are
            // recursed into.
            if (node.GetValue().IsFolder())
            {
                WriteRow(node, treeMetaInfo);
                WriteNode(node.GetChildList(), treeMetaInfo);
                // Drops the deepest recorded level once the subtree is done, so later rows draw no
                // connector for it.
                treeMetaInfo.Remove(treeMetaInfo.Keys.Max());
            }
            if (node.GetValue().IsEncrypted())
            {
                WriteRow(node, treeMetaInfo);
            }
        }
    }

    /// <summary>
    /// This method writes the heading row of the table: archive image, title, column headers.
    /// </summary>
    /// <param name="title">Text to write in heading.</param>
    private void WriteHeading(string title)
    {
        SvgDocument imageArchive = FileFormatMap.GetArchiveIcon();
        _images.Add(imageArchive);
        WriteImage(_builder, imageArchive);
        WriteTitle(_builder, title);
        for (var i = 0; i < _depth; i++)
        {
            WriteFiller(_builder);
        }
        WriteSizeHeader(_builder, "Size, bytes");
        WriteModifiedHeader(_builder, "Modified");
        WriteEndRow(_builder);
    }

    /// <summary>
    /// This method writes one row of the table for a folder or a file.
    /// </summary>
    /// <param name="node">Node of the package tree.</param>
    /// <param name="treeMetaInfo">Metainformation about elements of previous levels.</param>
    private void WriteRow(TreeNode7<ZipEntryKey> node, IDictionary<int, bool> treeMetaInfo)
    {
        // The highest recorded level is the row's own. It gets a branch connector; lower levels
        // get a pass-through line or a blank.
        var lastLevel = treeMetaInfo.Keys.Max();
        // Writes indents (vertical lines) of all levels
        foreach (var level in treeMetaInfo.Keys)
        {
            var hasNext = treeMetaInfo[level];
            if (level == lastLevel)
            {
                if (hasNext)
                {
                    WriteIndent(_builder);
                }
                else
                {
                    WriteIndentLast(_builder);
                }
                continue;
            }
            if (hasNext)
            {
                WriteIndentTail(_builder);
            }
            else
            {
                WriteIndentEmpty(_builder);
            }
        }

        // Writes the line of the element.
        SvgDocument image = node.GetValue().IsEncrypted()
            ? FileFormatMap.GetFileIcon(node.GetValue().GetName())
            : FileFormatMap.GetFolderIcon();
        // Each icon is kept for Dispose. Entries for which IsEncrypted is true get an icon chosen
        // by name; the others get the folder icon.
        _images.Add(image);
        WriteImage(_builder, image);
        WriteText(_builder, node.GetValue().GetEntryName().GetDisplayName());
        // Writes indents
        for (var i = 0; i <= _depth - node.GetLevel(); i++)
        {
            // Fillers merge into the name cell. At depth 3, a level-1 row gets 3 fillers and a
            // level-3 row gets 1.
            WriteFiller(_builder);
        }
        // A zero size leaves the cell blank, and so does DateTime.MinValue for the date.
        WriteSize(_builder, node.GetValue().GetSize());
        WriteModified(_builder, node.GetValue().GetModifiedTime());
        WriteEndRow(_builder);
    }

    /// <summary>
    /// This methods writes image into a new cell.
    /// </summary>
    /// <param name="builder">Instance of ZenbeMex - <see cref="DocumentBuilder"/> - builder for word document.</param>
    /// <param name="image">Image to write.</param>
    private static void WriteImage(DocumentBuilder builder, SvgDocument image)
    {
        builder.InsertCell();
        builder.CellFormat.PreferredWidth = PreferredWidth.FromPoints(16.0);
        // 16 by 16 points inline, the same as the fixed row height.
        builder.InsertImage(image.GetStream(), RelativeHorizontalPosition.LeftMargin, 0, RelativeVerticalPosition.TopMargin, 0, 16, 16, WrapType.Inline);
        // Resets the paragraph style so the heading or caption style is not carried into the next
        // cell.
        builder.ParagraphFormat.StyleIdentifier = StyleIdentifier.Normal;

    }

    /// <summary>
    /// This method writes the title of the table into a new cell.
    /// </summary>
    /// <param name="builder">Instance of ZenbeMex - <see cref="DocumentBuilder"/> - builder for word document.</param>
    /// <param name="title">Text to write in heading.</param>
    private static void WriteTitle(DocumentBuilder builder, string title)
    {
        var cellName = builder.InsertCell();
        // Ten percent is only the preferred width; the merged fillers widen the cell.
        builder.CellFormat.PreferredWidth = PreferredWidth.FromPercent(10);
        builder.ParagraphFormat.StyleIdentifier = StyleIdentifier.Heading3;
        builder.Write(title);
        // Set on the cell itself rather than on builder.CellFormat, so the merge start does not
        // carry into the cells inserted next. The fillers that follow merge into this cell.
        cellName.CellFormat.HorizontalMerge = CellMerge.First;
    }

    /// <summary>
    /// This method writes the name of an element into a new cell.
    /// </summary>
    /// <param name="builder">Instance of ZenbeMex - <see cref="DocumentBuilder"/> - builder for word document.</param>
    /// <param name="title">Text to write.</param>
    private static void WriteText(DocumentBuilder builder, string title)
    {
        var cellName = builder.InsertCell();
        builder.CellFormat.PreferredWidth = PreferredWidth.FromPercent(10);
        builder.ParagraphFormat.StyleIdentifier = StyleIdentifier.Subtitle;
        builder.Write(title);
        cellName.CellFormat.HorizontalMerge = CellMerge.First;
    }

    /// <summary>
    /// This method writes a cell which is merged with the previous one.
    /// </summary>
    /// <param name="builder">Instance of ZenbeMex - <see cref="DocumentBuilder"/> - builder for word document.</param>
    private static void WriteFiller(DocumentBuilder builder)
    {
        var cell = builder.InsertCell();
        builder.CellFormat.PreferredWidth = PreferredWidth.FromPoints(10.0);
        // Merges into the cell before it. A run of fillers chains back to the cell marked
        // CellMerge.First.
        cell.CellFormat.HorizontalMerge = CellMerge.Previous;
    }

    /// <summary>
    /// This method inits indent - empty cell without lines.
    /// </summary>
    /// <param name="builder">Instance of ZenbeMex - <see cref="DocumentBuilder"/> - builder for word document.</param>
    private static void WriteIndentEmpty(DocumentBuilder builder)
    {
        // A blank cell for an ancestor level that has no further siblings.
        builder.InsertCell();
        builder.CellFormat.PreferredWidth = PreferredWidth.FromPoints(10.0);
        builder.ParagraphFormat.StyleIdentifier = StyleIdentifier.Normal;
    }

    /// <summary>
    /// This method inits indent - vertical line with a branch to the element which has a next sibling.
    /// </summary>
    /// <param name="builder">Instance of ZenbeMex - <see cref="DocumentBuilder"/> - builder for word document.</param>
    private static void WriteIndent(DocumentBuilder builder)
    {
        builder.InsertCell();
        builder.CellFormat.PreferredWidth = PreferredWidth.FromPoints(10.0);
        // A full-height vertical line plus a horizontal branch at mid-row (Top 8 of 16). Together
        // they form a tee.
        var indent = new Shape(builder.Document, ShapeType.Line)
        {
            Width = 0,
            Height = 16,
            StrokeColor = Meta,
            WrapType = WrapType.Inline,
            StrokeWeight = 1.25,
            Top = 0
        };
        builder.InsertNode(indent);

        var horizontalLine = new Shape(builder.Document, ShapeType.Line)
        {
            Width = 8,
            Height = 0,
            StrokeColor = Meta,
            WrapType = WrapType.Inline,
            StrokeWeight = 1.25,
            Left = 0,
            Top = 8
        };
        builder.InsertNode(horizontalLine);
        builder.ParagraphFormat.StyleIdentifier = StyleIdentifier.Normal;

    }

    /// <summary>
    /// This method inits indent - half vertical line with a branch to the last element on its level.
    /// </summary>
    /// <param name="builder">Instance of ZenbeMex - <see cref="DocumentBuilder"/> - builder for word document.</param>
    private static void WriteIndentLast(DocumentBuilder builder)
    {
        builder.InsertCell();
        builder.CellFormat.PreferredWidth = PreferredWidth.FromPoints(10.0);
        // An 8-point vertical line reaches only the middle of the row. With the branch it forms a
        // corner that closes the level.
        var indent = new Shape(builder.Document, ShapeType.Line)
        {
            Width = 0,
            Height = 8,
            StrokeColor = Meta,
            WrapType = WrapType.Inline,
            StrokeWeight = 1.25,
            Top = 0
        };
        builder.InsertNode(indent);

        var horizontalLine = new Shape(builder.Document, ShapeType.Line)
        {
            Width = 7,
            Height = 0,
            StrokeColor = Meta,
            WrapType = WrapType.Inline,
            StrokeWeight = 1.25,
            Left = 0,
            Top = 8
        };
        builder.InsertNode(horizontalLine);
        builder.ParagraphFormat.StyleIdentifier = StyleIdentifier.Normal;
    }

    /// <summary>
    /// This method inits indent - single vertical line of a level which has further elements.
    /// </summary>
    /// <param name="builder">Instance of ZenbeMex - <see cref="DocumentBuilder"/> - builder for word document.</param>
    private static void WriteIndentTail(DocumentBuilder builder)
    {
        builder.InsertCell();
        builder.CellFormat.PreferredWidth = PreferredWidth.FromPoints(10.0);
        // A full-height line only, passing by a row that belongs to a deeper level.
        var indent = new Shape(builder.Document, ShapeType.Line)
        {
            Width = 0,
            Height = 16,
            StrokeColor = Meta,
            WrapType = WrapType.Inline,
            StrokeWeight = 1.25,
            Top = 0
        };
        builder.InsertNode(indent);
        builder.ParagraphFormat.StyleIdentifier = StyleIdentifier.Normal;
    }
    
    /// <summary>
    /// This method ends row of the table
    /// </summary>
    /// <param name="builder">Instance of ZenbeMex - <see cref="DocumentBuilder"/> - builder for word document.</param>
    private static void WriteEndRow(DocumentBuilder builder)
    {
        builder.EndRow();
    }

    /// <summary>
    /// This method inits style map for content of the document.
    /// </summary>
    /// <param name="styles">InstanceAspose.Words <see cref="StyleCollection"/>.</param>
    private static void PrepareFonts(StyleCollection styles)
    {
        // Caption is used for the size and date cells, Subtitle for names, Normal for indent
        // cells, and Heading3 for the title.
        styles[StyleIdentifier.Caption].Font.Size = 9;
        styles[StyleIdentifier.Caption].Font.Bold = false;
        styles[StyleIdentifier.Caption].Font.Italic = true;
        styles[StyleIdentifier.Caption].ParagraphFormat.Alignment = ParagraphAlignment.Right;
        styles[StyleIdentifier.Subtitle].ParagraphFormat.Alignment = ParagraphAlignment.Left;
        styles[StyleIdentifier.Subtitle].Font.Size = 11;
        styles[StyleIdentifier.Normal].Font.Size = 10;
        styles[StyleIdentifier.BookTitle].Font.Name = "Arial";
    }

    /// <summary>
    /// This method setup document margins, paper size and orientation using padding sum.
    /// </summary>
    /// <param name="builder">Instance of ZenbeMex - <see cref="DocumentBuilder"/> - builder for word document.</param>
    /// <param name="padding">Sum of indents size.</param>
    private static void PrepareFonts(DocumentBuilder builder, int padding)
    {
        builder.PageSetup.LeftMargin = ConvertUtil.MillimeterToPoint(15);
        builder.PageSetup.RightMargin = ConvertUtil.MillimeterToPoint(10);
        builder.PageSetup.TopMargin = ConvertUtil.MillimeterToPoint(10);
        builder.PageSetup.BottomMargin = ConvertUtil.MillimeterToPoint(10);

        // Example: 50 gives A4 portrait, 100 gives A4 landscape, 150 gives A3 portrait, and 200
        // gives A3 landscape.
        var isLargeFormat = padding > 120;
        var isLandscape = (isLargeFormat && padding > 180) || (!isLargeFormat && padding > 70);

        builder.PageSetup.PaperSize = isLargeFormat ? PaperSize.A3 : PaperSize.A4;
        builder.PageSetup.Orientation = isLandscape ? Orientation.Landscape : Orientation.Portrait;
    }

    #region aspose field insert
    /// <summary>
    /// This method writes header of the size column in a table cell.
    /// </summary>
    /// <param name="builder">Instance of ZenbeMex - <see cref="DocumentBuilder"/> - builder for word document.</param>
    /// <param name="text">Header text.</param>
    private static void WriteSizeHeader(DocumentBuilder builder, string text)
    {
        var cell = builder.InsertCell();
        builder.CellFormat.PreferredWidth = PreferredWidth.Auto;
        builder.ParagraphFormat.StyleIdentifier = StyleIdentifier.Caption;
        // Explicitly unmerged, so this column stands apart from the merged name run before it.
        cell.CellFormat.HorizontalMerge = CellMerge.None;
        builder.Write(text);
    }

    /// <summary>
    /// This method writes size of data in a table cell.
    /// </summary>
    /// <param name="builder">Instance of ZenbeMex - <see cref="DocumentBuilder"/> - builder for word document.</param>
    /// <param name="size">Size in bytes.</param>
    private static void WriteSize(DocumentBuilder builder, ulong size)
    {
        var cell = builder.InsertCell();
        builder.CellFormat.PreferredWidth = PreferredWidth.Auto;
        builder.ParagraphFormat.StyleIdentifier = StyleIdentifier.Caption;
        cell.CellFormat.HorizontalMerge = CellMerge.None;
        if (size > 0)
        {
            // "#,0" with a space as group separator. For example, 1234567 is written as "1 234
            // 567".
            builder.Write(size.ToString("#,0", NumberFormat));
        }
    }

    private static void WriteModified(DocumentBuilder builder, DateTime modified)
    {
        var cell = builder.InsertCell();
        builder.CellFormat.PreferredWidth = PreferredWidth.Auto;
        builder.ParagraphFormat.StyleIdentifier = StyleIdentifier.Caption;
        cell.CellFormat.HorizontalMerge = CellMerge.None;
        if (modified > DateTime.MinValue)
        {
            // The ':' separator and the calendar behind "yyyy" come from the invariant culture.
            builder.Write(modified.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
        }
    }

    private static void WriteModifiedHeader(DocumentBuilder builder, string text)
    {
        var cell = builder.InsertCell();
        builder.CellFormat.PreferredWidth = PreferredWidth.Auto;
        builder.ParagraphFormat.StyleIdentifier = StyleIdentifier.Caption;
        cell.CellFormat.HorizontalMerge = CellMerge.None;
        builder.Write(text);
    }

    private static Table CreateTable(DocumentBuilder builder)
    {
        // Set before the table starts, so every cell uses the bundled Roboto font.
        builder.Font.Name = "Roboto";
        var table = builder.StartTable();

        // Table Settings
        builder.CellFormat.Borders.LineWidth = 0;
        builder.CellFormat.Borders.LineStyle = LineStyle.None;
        builder.CellFormat.Borders.DistanceFromText = 0;
        builder.CellFormat.VerticalAlignment = CellVerticalAlignment.Center;
        builder.ParagraphFormat.SpaceAfter = 0;
        builder.ParagraphFormat.SpaceBefore = 0;
        // Keeps names on one line. With an exact row height, wrapped text would be clipped.
        builder.CellFormat.WrapText = false;
        return table;
    }

    private static NumberFormatInfo AssignNumberFormat()
    {
        // Cloned because the invariant culture's NumberFormatInfo is read-only and would throw if
        // changed.
        var formatInfo = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
        formatInfo.NumberGroupSeparator = " ";
        return formatInfo;
    }
    #endregion
}
