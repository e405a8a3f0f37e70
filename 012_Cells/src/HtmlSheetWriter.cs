/*
 * Builds the HTML table-cell markup for one spreadsheet row. BuildRows walks the row's cell
 * editors within the layout's column range and turns each occupied column into a SheetCell. It
 * fills gaps and the tail of the row with empty cells, and AddCell folds a new cell into the
 * previous one when that one can spill into it. RenderCell then turns each SheetCell into a markup
 * string: a plain path, or a layered path when pictures are anchored in the cell. The attribute,
 * style, border, fill, font, rotation, link and filter helpers all append into StringBuilders and
 * share state on the cell (border-written flags) and on Layout (counters and a picture data
 * cache). Cells must be filled by BuildRows before cells are laid out or rendered, and border
 * decisions look upward through the Parent chain of writers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Text;

/// <summary>
/// One writer covers the row at RowIndex, and SpanCount rows in total when sizes are computed; its
/// Cells list holds SheetCell objects in column order after BuildRows.
/// </summary>
internal sealed class HtmlSheetWriter
{
    /// <summary>
    /// Together with Charts, Drawings and Notes, any non-empty list makes HasPendingContent true.
    /// That forces AddCells to emit one cell per column instead of a single spanning cell, and
    /// keeps IsEmpty false.
    /// </summary>
    internal List<MergeArea> PendingBlocks;
    internal ArrayList Charts;
    internal ArrayList Drawings;
    internal ArrayList Notes;
    internal List<AutoFilter> ConditionalRules;
    /// <summary>
    /// Source row whose cell editors BuildRows reads; it may be null, which IsEmpty treats as
    /// having no source cells.
    /// </summary>
    [Tracked]
    internal Row Section;
    [Tracked]
    internal LayoutInfo Layout;
    [Tracked]
    private Host host;
    [Tracked]
    internal TextMeasurer Metrics;
    /// <summary>
    /// When set, or when a cell has pictures, the content width is written both as an attribute
    /// and, for single-column cells, as a style width.
    /// </summary>
    internal bool ShowIndexes;
    [Tracked]
    private HtmlHandler handler;
    /// <summary>
    /// Writer of an earlier row; BuildStyleAttribute walks this chain when deciding whether a top
    /// border belongs on a cell below a merged region.
    /// </summary>
    internal HtmlSheetWriter Parent;
    /// <summary>
    /// Last cell actually stored in Cells; AddCell compares each new cell against it to decide
    /// whether the new one is absorbed.
    /// </summary>
    private SheetCell lastCell;
    /// <summary>
    /// Row number for emitted cells; stays -1 only if never set, because the constructor always
    /// assigns it.
    /// </summary>
    internal int RowIndex = -1;
    internal int Anchor = -1;
    /// <summary>
    /// SheetCell entries in emitted order; spilled cells never appear here because AddCell merges
    /// them into the previous entry.
    /// </summary>
    internal ArrayList Cells = new ArrayList();
    /// <summary>
    /// Number of rows this writer covers; ComputeWidth reads rows RowIndex through RowIndex +
    /// SpanCount - 1.
    /// </summary>
    internal int SpanCount = 1;
    internal int Depth = -1;

    /// <summary>
    /// Metrics is taken from host.awwh() once here; all later measuring in this writer uses that
    /// instance.
    /// </summary>
    internal HtmlSheetWriter(Host host, LayoutInfo layout, Row section, int rowIndex, HtmlHandler handler, int depth)
    {
        Depth = depth;
        this.host = host;
        Layout = layout;
        RowIndex = rowIndex;
        Section = section;
        Metrics = host.awwh();
        this.handler = handler;
    }

    /// <summary>
    /// Fills Cells for the row by scanning editors in index order, emitting gap fillers between
    /// occupied columns and then trailing cells up to the layout's column limit.
    /// </summary>
    internal void BuildRows()
    {
        // last holds the highest column already covered; starting it one before the first column
        // makes the first gap check compare against the first column itself.
        int first = Layout.firstColumn;
        int last = first - 1;
        // GetRowLimit is used here as the highest column index to emit, so editors past it are
        // ignored and trailing fill stops there.
        int limit = Layout.GetRowLimit();
        Section.GetLastIndex();
        int count = Section.GetCellCount();
        // Caps the number of editors scanned at limit + 1; with a limit of 9, at most ten editors
        // are examined whatever GetCellCount reports.
        if (count > Layout.GetRowLimit() + 1)
        {
            count = Layout.GetRowLimit() + 1;
        }
        for (int i = 0; i < count; i++)
        {
            CellEditor editor = Section.GetCell(i);
            // Editors left of the layout's first column produce nothing.
            if (editor.GetColumn() < first)
            {
                continue;
            }
            // Only editors inside the column range and beyond the last covered column are used, so
            // editors inside a span already emitted are skipped.
            if (editor.GetColumn() <= limit && editor.GetColumn() > last)
            {
                // When host.awvj.apmv.znf(50) reports true, the method stops at once, leaving
                // Cells as built so far and skipping all trailing fill.
                if (host.awvj.apmv.znf(50))
                {
                    return;
                }
                // A gap between the last covered column and this editor is filled with empty
                // cells; for last = 2 and an editor in column 5, AddCells covers columns 3 and 4.
                if (last + 1 != editor.GetColumn())
                {
                    AddCells(Section.GetCount(), last + 1, editor.GetColumn() - 1, false);
                }
                // CreateCell may return the previous cell, grown to absorb this one, so the
                // coverage below uses the returned cell's column and span.
                SheetCell cell = CreateCell(editor, editor.GetRow(), editor.GetColumn(), editor.GetStoredFormat());
                // For a merged cell spanning several columns, the inner loop skips every editor
                // inside the span, then steps back one so the outer i++ lands on the first editor
                // beyond it; a cell at column 3 spanning 4 gives spanEnd 6, so editors at 4 to 6
                // are skipped.
                if (cell.HasMergeRange() && cell.ColumnSpan > 1)
                {
                    int spanEnd = cell.ColumnSpan + cell.Column - 1;
                    i++;
                    for (; i < count; i++)
                    {
                        editor = Section.GetCell(i);
                        if (editor.GetColumn() > spanEnd)
                        {
                            i--;
                            break;
                        }
                    }
                    last = spanEnd;
                }
                else
                {
                    // Covers the cell plus any columns it absorbed: column 3 with ColumnSpan 2
                    // sets last to 4.
                    last = cell.Column + cell.ColumnSpan - 1;
                }
            }
        }

        // Checks whether a merged region on this row contains the first uncovered column, which
        // changes how the tail of the row is filled.
        Table table = FindMergeRegion(RowIndex, last + 1, false);
        if (Cells.Count > 0 && table != null)
        {
            // When the region ends inside the limit, the loop fills each region with wrapped
            // fillers, then looks for the next region starting to the right. It fills the gap
            // before that region and repeats, returning without further fill once no region is
            // found or one ends past the limit.
            if (table.GetLastColumn() < Layout.GetRowLimit())
            {
                while (true)
                {
                    int end = table.GetLastColumn();
                    for (int column = last + 1; column <= end; column++)
                    {
                        // Fillers carry no editor and are marked wrapped before rendering, so they
                        // stand in for the region's columns.
                        SheetCell filler = new SheetCell(this, null, RowIndex, column, -1, -1);
                        filler.IsWrapped = true;
                        filler.Render();
                        AddCell(filler);
                    }
                    table = FindMergeRegion(RowIndex, last + 1, true);
                    if (table == null || table.GetLastColumn() > Layout.GetRowLimit())
                    {
                        return;
                    }
                    AddCells(RowIndex, end + 1, table.GetFirstColumn() - 1, true);
                    // Moves coverage to just before the next region so the next pass fills that
                    // region from its first column.
                    last = table.GetFirstColumn() - 1;
                }
            }
            // The region reaches past the limit, so the rest of the row up to the limit is filled
            // as trailing cells.
            AddCells(RowIndex, last + 1, Layout.GetRowLimit(), true);
            return;
        }
        // Without cells or without a region here, the remainder of the row is filled as trailing
        // cells.
        AddCells(RowIndex, last + 1, Layout.GetRowLimit(), true);
    }

    /// <summary>
    /// Returns the first region, in list order, whose rows include row and whose last column is at
    /// least column. With after false the region must also contain column; with after true it must
    /// start strictly to its right. For a region over rows 2 to 4 and columns 5 to 7, (3, 6, false)
    /// and (3, 2, true) match but (3, 6, true) does not. Returns null when the list is null, empty
    /// or has no match.
    /// </summary>
    internal Table FindMergeRegion(int row, int column, bool after)
    {
        if (Layout.GetSource().onr != null && Layout.GetSource().onr.Count > 0)
        {
            for (int i = 0; i < Layout.GetSource().onr.Count; i++)
            {
                Table table = Layout.GetSource().onr[i];
                bool match = row >= table.GetFirstRow() && row <= table.GetLastRow() && !(column > table.GetLastColumn());
                match = after ? match && table.GetFirstColumn() > column : match && !(column < table.GetFirstColumn());
                if (match)
                {
                    return table;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Asks each cell to lay itself out at its current index and drops those that fail;
    /// decrementing i after RemoveAt keeps the following cell from being skipped.
    /// </summary>
    internal void RemoveInvalidCells()
    {
        if (Cells.Count == 0)
        {
            return;
        }
        for (int i = 0; i < Cells.Count; i++)
        {
            if (!((SheetCell)Cells[i]).TryLayout(i))
            {
                Cells.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// Rendering happens before AddCell so ContentWidth is already known when the previous cell
    /// decides whether to absorb this one.
    /// </summary>
    internal SheetCell CreateCell(CellEditor editor, int row, int column, int format)
    {
        SheetCell cell = new SheetCell(this, editor, row, column, format, -1);
        cell.Render();
        return AddCell(cell);
    }

    /// <summary>
    /// The first cell is always stored. Later cells are either stored or, when the last stored cell
    /// can spill into them, absorbed by adding their width and span to it. A stored cell with width
    /// 40 and span 1 absorbing one with width 64 and span 1 becomes width 104 and span 2.
    /// </summary>
    private SheetCell AddCell(SheetCell cell)
    {
        if (Cells.Count == 0)
        {
            Cells.Add(cell);
            lastCell = cell;
            return cell;
        }
        if (lastCell.CanSpillInto(cell))
        {
            lastCell.ContentWidth += cell.ContentWidth;
            lastCell.ColumnSpan += cell.ColumnSpan;
            return lastCell;
        }
        Cells.Add(cell);
        lastCell = cell;
        return cell;
    }

    /// <summary>
    /// Emits empty cells for columns start to end inclusive; nothing happens when end is below
    /// start, as with adjacent columns.
    /// </summary>
    internal void AddCells(int row, int start, int end, bool trailing)
    {
        if (end < start)
        {
            return;
        }
        int count = end - start + 1;
        // While anchored items are pending, every column gets its own cell regardless of how many
        // columns the run covers.
        if (HasPendingContent())
        {
            for (int column = start; column <= end; column++)
            {
                SheetCell cell = new SheetCell(this, null, row, column, -1, -1);
                cell.Render();
                AddCell(cell);
            }
            return;
        }
        // A single spanning cell replaces per-column cells in these cases: when handler.byvr() is
        // true, or when the row has a non-default style whose bmkj() is false, or when the run
        // exceeds 64 columns, or when a trailing run exceeds 16 columns and handler.byvz() is
        // false. A trailing run of 20 columns with byvz false gives one cell; a run of 10 gives
        // ten.
        if (handler.byvr() || (Section != null && Section.HasNonDefaultStyle() && !Section.GetStyle().bmkj() || (count > 64 || trailing && count > 16 && !handler.byvz())))
        {
            // The last constructor argument carries the run's end column, so one cell stands for
            // the whole run.
            SheetCell span = new SheetCell(this, null, row, start, -1, end);
            span.Render();
            AddCell(span);
            return;
        }
        for (int column = start; column <= end; column++)
        {
            SheetCell cell = new SheetCell(this, null, row, column, -1, -1);
            cell.Render();
            AddCell(cell);
        }
    }

    /// <summary>
    /// Cells without anchored pictures take the plain content path; otherwise the content is nested
    /// inside a layered wrapper.
    /// </summary>
    internal string RenderCell(SheetCell cell)
    {
        if (cell.Pictures == null || cell.Pictures.Count == 0)
        {
            return RenderCellContent(cell, false);
        }
        return RenderCellWithPictures(cell);
    }

    /// <summary>
    /// Writes an outer element with the cell's attributes and an outer style, then every picture,
    /// then the normal cell content rendered as the picture layer inside positioned wrappers. The
    /// buffer is sized at about 100 characters per picture plus 100.
    /// </summary>
    private string RenderCellWithPictures(SheetCell cell)
    {
        int count = cell.Pictures.Count;
        StringBuilder html = new StringBuilder(100 * count + 100);
        // Format attributes are left to the inner content element, so the outer element carries
        // only layout attributes.
        AppendCellAttributes(html, cell, false, false);
        string style = BuildStyleAttribute(cell, false, true);
        html.Append(style);
        // A cell that is flagged as having no pictures but holding one closes the tag plainly;
        // otherwise an alternate tag ending is written.
        if (cell.NoPictures && cell.HasPicture)
        {
            html.Append('>');
        }
        else
        {
            html.Append(StringPool.Lookup(-187874498));
        }
        // Pictures are written from the last list entry to the first.
        for (int i = count - 1; i >= 0; i--)
        {
            AppendPicture(html, (PictureShape)cell.Pictures[i], cell);
        }
        // The same position value, chosen by host.awwe(), is used for both inner wrappers written
        // below.
        string position = host.awwe() ? StringPool.Lookup(-187746049) : StringPool.Lookup(-187746102);
        html.Append(StringPool.Lookup(-187698629) + position + StringPool.Lookup(-187874539));
        html.Append(StringPool.Lookup(-187874320));
        html.Append(StringPool.Lookup(-187863211));
        html.Append(RenderCellContent(cell, true));
        html.Append(StringPool.Lookup(-187871673));
        html.Append(StringPool.Lookup(-187864730));
        html.Append(StringPool.Lookup(-187698670) + position + StringPool.Lookup(-187698678));
        html.Append(StringPool.Lookup(-187863755));
        return html.ToString();
    }

    /// <summary>
    /// Writes one positioned container for a picture, optionally wrapped in a link, followed by
    /// either SVG markup or an image element.
    /// </summary>
    private void AppendPicture(StringBuilder sb, PictureShape picture, SheetCell cell)
    {
        int linkKind = 0;
        string address = null;
        picture.wqo();
        // Bounds come back as left, top, width and height, with an optional sixth entry used below
        // when the array has six elements.
        int[] bounds = picture.wqd(RowIndex, cell, this);
        int left = bounds[0];
        int top = bounds[1];
        int width = bounds[2];
        int height = bounds[3];
        // Stacking order is one above the value from wqe(), and one more when wpq is set; wqe() =
        // 3 gives 4, or 5 with wpq.
        int zIndex = picture.wqe() + 1;
        if (picture.wpq)
        {
            zIndex++;
        }
        sb.Append(StringPool.Lookup(-187874394));
        sb.Append(StringPool.Lookup(-187874408));
        sb.Append(zIndex);
        sb.Append(StringPool.Lookup(-187874711));
        // A wpq picture in a cell flagged as pictureless but holding a picture is placed by the
        // cell's horizontal alignment: with wql() = 80, centered gives -40 and right-aligned gives
        // -81; any other alignment uses the computed left.
        if (picture.wpq && cell.NoPictures && cell.HasPicture)
        {
            if (cell.Style.bmkr() == Alignment8.Center)
            {
                sb.Append(ColorCodec.agrk(-picture.wql() / 2d));
            }
            else if (cell.Style.bmkr() == Alignment8.Right)
            {
                sb.Append(ColorCodec.agrk(-picture.wql() - 1d));
            }
            else
            {
                sb.Append(ColorCodec.agrl(left));
            }
        }
        else
        {
            sb.Append(ColorCodec.agrl(left));
        }
        sb.Append(StringPool.Lookup(-187874747));
        sb.Append(ColorCodec.agrl(top));
        sb.Append(StringPool.Lookup(-187874736));
        // When both handler.byur() and byuq() hold, the width is written as a ratio against
        // Layout.GetStamp() instead of pixels; AppendImage checks the same pair.
        if (handler.byur() && handler.byuq())
        {
            sb.Append(StyleFormatter.FormatRatio(width, Layout.GetStamp()));
            sb.Append(StringPool.Lookup(-187874784));
        }
        else
        {
            sb.Append(ColorCodec.agrl(width));
            sb.Append(StringPool.Lookup(-187874767));
        }
        sb.Append(ColorCodec.agrl(height));
        // The sixth bounds entry is written only when it exists and is positive.
        if (bounds.Length == 6 && bounds[5] > 0)
        {
            sb.Append(StringPool.Lookup(-187874816));
            sb.Append(ColorCodec.agrl(bounds[5]));
        }
        sb.Append(StringPool.Lookup(-187874785));
        // The link target comes from the first paragraph of the shape; the kind returned by
        // ClassifyTarget drives both the optional prefix and the target attribute.
        bool hasLink = picture.wqp();
        if (hasLink)
        {
            sb.Append(StringPool.Lookup(-187865667));
            address = GetLinkAddress(picture.wqo().GetFirstParagraph());
            linkKind = picture.wqo().GetFirstParagraph().ClassifyTarget(host.awvj.apnn());
            // Kind 1 gets an extra prefix only when host.awvv is set.
            if (host.awvv && linkKind == 1)
            {
                sb.Append(StringPool.Lookup(-187815485));
            }
            sb.Append(EncodeLinkAddress(address));
            sb.Append('"');
            if (cell.HasHyperlinkFrame)
            {
                sb.Append(StringPool.Lookup(-187874592));
            }
            // Only link kinds 0 and 1 get the target attribute built from handler.bywh().
            if (linkKind == 0 || linkKind == 1)
            {
                sb.Append(StringPool.Lookup(-187874617));
                sb.Append(StyleFormatter.bsvb(handler.bywh()));
                sb.Append('"');
            }
            sb.Append('>');
        }
        StringBuilder image = new StringBuilder(100);
        // Inline SVG is used only when images are embedded and the configured image format is Svg;
        // every other case emits an image element.
        if (handler.byut() && handler.byvf().bneq() == ImageFormatCode.Svg)
        {
            image.Append(picture.wqd(handler));
        }
        else
        {
            AppendImage(picture, image, width, height);
        }
        sb.Append(image.ToString());
        // The anchor is closed only when one was opened above, keeping tags balanced.
        if (hasLink)
        {
            sb.Append(StringPool.Lookup(-187874601));
        }
        sb.Append(StringPool.Lookup(-187874600));
    }

    /// <summary>
    /// Writes the data prefix for the configured image format and sets the same format on options
    /// for rendering. Jpeg, Gif and Bmp are matched explicitly; any other value, including Svg,
    /// falls through to Png.
    /// </summary>
    private void AppendImageFormat(StringBuilder sb, RenderOptions5 options)
    {
        ImageFormatCode format = handler.byvf().bneq();
        if (format == ImageFormatCode.Jpeg)
        {
            sb.Append(StringPool.Lookup(-187874675));
            options.bnef(ImageFormatCode.Jpeg);
            return;
        }
        if (format == ImageFormatCode.Gif)
        {
            sb.Append(StringPool.Lookup(-187873949));
            options.bnef(ImageFormatCode.Gif);
            return;
        }
        if (format == ImageFormatCode.Bmp)
        {
            sb.Append(StringPool.Lookup(-187874642));
            options.bnef(ImageFormatCode.Bmp);
            return;
        }
        sb.Append(StringPool.Lookup(-187858995));
        options.bnef(ImageFormatCode.Png);
    }

    /// <summary>
    /// Writes an image element whose source is embedded base64 data when handler.byut() is true, or
    /// otherwise a file path. Non-wpq pictures also get name, kind and alt attributes.
    /// </summary>
    private void AppendImage(PictureShape picture, StringBuilder sb, int width, int height)
    {
        sb.Append(StringPool.Lookup(-187873978));
        // Mirrors the ratio width choice in AppendPicture: with both flags set, a fixed width
        // string replaces the pixel width.
        if (handler.byur() && handler.byuq())
        {
            sb.Append(StringPool.Lookup(-187873965));
        }
        else
        {
            sb.Append(ColorCodec.agrl(width));
        }
        sb.Append(StringPool.Lookup(-187874012));
        sb.Append(ColorCodec.agrl(height));
        sb.Append('\'');
        if (handler.byut())
        {
            sb.Append(StringPool.Lookup(-187873993));
            RenderOptions5 options = new RenderOptions5();
            // Options carry handler.byul(), the same value AppendFont writes as a font fallback,
            // before the format and anti-aliasing settings are applied.
            options.bneg(handler.byul());
            AppendImageFormat(sb, options);
            // For wpq pictures the source text comes directly from wqn() instead of rendered data.
            if (picture.wpq)
            {
                sb.Append(picture.wqn());
                sb.Append('"');
            }
            else
            {
                CellData shape = picture.wqo();
                options.bnef(SmoothingMode.AntiAlias);
                options.bnef(TextRenderingHint.AntiAlias);
                string data = null;
                // Layout.Spans is shared by every writer of the layout and holds pictures whose
                // base64 data is already known. A shape equal to a cached one reuses its data
                // instead of rendering again; lookups run only while the cache holds fewer than 64
                // entries.
                List<PictureShape> cache = Layout.Spans;
                if (cache != null && cache.Count < 64)
                {
                    for (int count = cache.Count, i = 0; i < count; i++)
                    {
                        PictureShape cached = cache[i];
                        if (picture.wqo().EqualsShape(cached.wqo()))
                        {
                            data = cached.wqc;
                            break;
                        }
                    }
                }
                if (data == null)
                {
                    // Shapes with a stored format index take their bytes from the chart or OLE
                    // format directly. Any other kind leaves format null before tvr() is called.
                    if (StyleFormatter.GetFormatIndex(shape, handler) > -1)
                    {
                        CellFormat format = null;
                        switch (shape.GetKind())
                        {
                            case ShapeKind4.Chart:
                                format = ((AnnotationField)(object)shape).btrb();
                                break;
                            case ShapeKind4.OleObject:
                                format = ((EmbeddedOleObject)(object)shape).GetCurrentLink();
                                break;
                        }
                        byte[] bytes = format.tvr();
                        data = ToBase64(bytes, bytes == null ? 0 : bytes.Length);
                    }
                    else
                    {
                        // Any failure while rendering is swallowed, leaving data null so the
                        // element gets an empty source.
                        try
                        {
                            using (MemoryStream stream = new MemoryStream())
                            {
                                shape.SaveWithOptions(stream, options);
                                // GetBuffer can be longer than the written data, so only
                                // stream.Length bytes are encoded.
                                data = ToBase64(stream.GetBuffer(), (int)stream.Length);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                if (data != null)
                {
                    sb.Append(data);
                }
                sb.Append('"');
                // New data is cached on the picture and added to the shared list while the list
                // holds fewer than 65 entries.
                if (cache != null && data != null && cache.Count < 65)
                {
                    picture.wqc = data;
                    cache.Add(picture);
                }
            }
        }
        else
        {
            sb.Append(StringPool.Lookup(-187873993));
            // For Epub output only the file name of the path is kept after the replacement; other
            // formats keep the whole replaced path.
            if (host.awvy.basg() == DocumentFormat.Epub)
            {
                sb.Append(Path.GetFileName(picture.wqn().Replace(StringPool.Lookup(-187750772), StringPool.Lookup(-187873990))));
            }
            else
            {
                sb.Append(picture.wqn().Replace(StringPool.Lookup(-187750772), StringPool.Lookup(-187873990)));
            }
            sb.Append('"');
        }
        if (!picture.wpq)
        {
            CellData shape = picture.wqo();
            // Name and alt text are escaped before being written; an empty alt text gets a default
            // attribute instead.
            if (shape.GetName() != string.Empty)
            {
                sb.Append(StringPool.Lookup(-187874036));
                sb.Append(StyleFormatter.EscapeHtml(shape.GetName(), true));
                sb.Append('\'');
            }
            if (shape.GetKind() == ShapeKind4.Picture)
            {
                sb.Append(StringPool.Lookup(-187874030));
                sb.Append(StringPool.Lookup(-187873809));
                sb.Append('\'');
            }
            if (shape.GetAltTextOrDefault() != string.Empty)
            {
                sb.Append(StringPool.Lookup(-187873796));
                sb.Append(StyleFormatter.EscapeHtmlText(shape.GetAltTextOrDefault()));
                sb.Append('\'');
            }
            else
            {
                sb.Append(StringPool.Lookup(-187873853));
            }
        }
        sb.Append(StringPool.Lookup(-187696008));
    }

    /// <summary>
    /// Encodes the first length bytes, returning null for null data or zero length so callers can
    /// skip the source.
    /// </summary>
    private string ToBase64(byte[] data, int length)
    {
        if (data == null || length == 0)
        {
            return null;
        }
        return Convert.ToBase64String(data, 0, length);
    }

    /// <summary>
    /// Writes auto-filter attributes for cells in a filter band: the range on its first column,
    /// then the column's criteria. offset is the cell's position inside the filter range; a range
    /// starting at column 2 and a cell in column 5 give offset 3.
    /// </summary>
    private void AppendFilterAttributes(StringBuilder sb, SheetCell cell)
    {
        if (cell.PaneBand == null)
        {
            return;
        }
        CellRange6 range = cell.PaneBand.bnjf;
        int offset = cell.Column - range.bhly;
        CodeEmitter2 column = cell.PaneBand.bnjz().bkap(offset);
        // The first column of the range carries the range value, except when host.awwe() is true.
        if (range.bhly == cell.Column && !host.awwe())
        {
            sb.Append(StringPool.Lookup(-187873840) + range.bhmd() + StringPool.Lookup(-187750150));
        }
        // A column without filter settings writes only a marker, again suppressed when host.awwe()
        // is true.
        if (column == null)
        {
            if (!host.awwe())
            {
                sb.Append(StringPool.Lookup(-187873867));
            }
            return;
        }
        ayk filter = new ayk(column);
        // A top or bottom N filter writes its kind and count, with % appended for percentage
        // filters; a count of 10 with percent set writes 10 followed by %.
        if (filter.wsg())
        {
            bool top;
            bool percent;
            int count;
            filter.wsd(out top, out percent, out count);
            string kind = top ? StringPool.Lookup(-187748209) : StringPool.Lookup(-187747483);
            sb.Append(StringPool.Lookup(-187873903) + kind + StringPool.Lookup(-187750150));
            sb.Append(StringPool.Lookup(-187874193) + count.ToString());
            if (percent)
            {
                sb.Append('%');
            }
            sb.Append('\'');
            return;
        }
        // A column with neither criterion set writes nothing.
        if (filter.wrz == CompareOp.None && filter.wsa == CompareOp.None)
        {
            return;
        }
        if (filter.wsa == CompareOp.None)
        {
            // A single Equal or NotEqual criterion with no value writes a fixed marker for each
            // operator; other single criteria write the operator text followed by the value.
            if (filter.wsc == null && (filter.wrz == CompareOp.Equal || filter.wrz == CompareOp.NotEqual))
            {
                if (filter.wrz == CompareOp.Equal)
                {
                    sb.Append(StringPool.Lookup(-187874240));
                    return;
                }
                sb.Append(StringPool.Lookup(-187874268));
                return;
            }
            sb.Append(StringPool.Lookup(-187874299));
            sb.Append(StringPool.Lookup(-187874193));
            switch (filter.wrz)
            {
                case CompareOp.GreaterOrEqual:
                    sb.Append(StringPool.Lookup(-187874280));
                    break;
                case CompareOp.GreaterThan:
                    sb.Append(StringPool.Lookup(-187880067));
                    break;
                case CompareOp.NotEqual:
                    sb.Append(StringPool.Lookup(-187874068));
                    break;
                case CompareOp.LessThan:
                    sb.Append(StringPool.Lookup(-187874057));
                    break;
                case CompareOp.LessOrEqual:
                    sb.Append(StringPool.Lookup(-187880089));
                    break;
            }
            sb.Append(AutoFilter.bnjn(filter.wsc));
            sb.Append('\'');
            return;
        }
        // With two criteria, the first value, a joiner chosen by filter.wsd() and the second value
        // are written; the criteria's operators are not written here.
        sb.Append(StringPool.Lookup(-187874299));
        sb.Append(StringPool.Lookup(-187874193) + AutoFilter.bnjn(filter.wsc));
        if (filter.wsd())
        {
            sb.Append(StringPool.Lookup(-187874053));
        }
        else
        {
            sb.Append(StringPool.Lookup(-187874097));
        }
        sb.Append(AutoFilter.bnjn(filter.wsb));
        sb.Append('\'');
    }

    /// <summary>
    /// Writes the attributes that open a cell element; the style attribute is produced separately
    /// by BuildStyleAttribute.
    /// </summary>
    private void AppendCellAttributes(StringBuilder sb, SheetCell cell, bool withFormat, bool pictureLayer)
    {
        sb.Append(StringPool.Lookup(-187874096));
        if (cell.Kind == CellKind3.String && StringChecks.bnoc(cell.DisplayText))
        {
            sb.Append(StringPool.Lookup(-187874086));
        }
        // SpaceTotal is written only when it covers more than one column.
        if (cell.SpaceTotal > 1)
        {
            sb.Append(StringPool.Lookup(-187864191));
            sb.Append(ColorCodec.agrl(cell.SpaceTotal));
            sb.Append('\'');
        }
        // For multi-row cells SpaceLeft is written, and RowSpan as well when it differs and
        // handler.byva() is zero.
        if (cell.RowSpan > 1)
        {
            sb.Append(StringPool.Lookup(-187874117));
            sb.Append(ColorCodec.agrl(cell.SpaceLeft));
            sb.Append('\'');
            if (cell.RowSpan != cell.SpaceLeft && (int)handler.byva() == 0)
            {
                sb.Append(StringPool.Lookup(-187874166));
                sb.Append(ColorCodec.agrl(cell.RowSpan));
                sb.Append('\'');
            }
        }
        // A height in pixels from HeightWithBorders is written only for spanning or pictured cells
        // whose RowSpan is at most Layout.GetMaxColumn() + 1; BuildStyleAttribute applies the same
        // test to its height.
        if (cell.IsSpanningOrPictured() && cell.RowSpan <= Layout.GetMaxColumn() + 1)
        {
            double height = cell.HeightWithBorders(false);
            sb.Append(StringPool.Lookup(-187864157));
            sb.Append(ColorCodec.agrl(Metrics.ToPixels(height)));
            sb.Append('\'');
        }
        // Format classes are skipped for FormatIndex 15 and -1; otherwise the value is the
        // handler.byvm() prefix followed by x and the resolved index.
        if (withFormat && cell.FormatIndex != 15 && cell.FormatIndex != -1)
        {
            int format = cell.ResolveFormatIndex(pictureLayer, cell.HasPicture);
            sb.Append(StringPool.Lookup(-187864176));
            sb.Append(handler.byvm());
            sb.Append('x').Append(ColorCodec.agrl(format));
            sb.Append('\'');
        }
        if (cell.Style != null && cell.Style.bmkr() == Alignment8.CenterAcross)
        {
            sb.Append(StringPool.Lookup(-187873440));
        }
        AppendFilterAttributes(sb, cell);
        // ContentWidth is written whenever indexes are shown or the cell has a picture list, even
        // an empty one.
        if (ShowIndexes || cell.Pictures != null)
        {
            int width = cell.ContentWidth;
            sb.Append(StringPool.Lookup(-187863151));
            sb.Append(ColorCodec.agrl(width));
            sb.Append('\'');
        }
        // When handler.byvt() is true the cell's range address is written.
        if (handler.byvt())
        {
            sb.Append(StringPool.Lookup(-187873410));
            sb.Append(cell.RangeAddress());
            sb.Append('\'');
        }
    }

    /// <summary>
    /// Builds the cell's style attribute and any leading attributes. It changes shared state:
    /// Layout.extraCount, the Layout.ajme sequence and the cell's NoTopBorder, NoRightBorder and
    /// NoLeftBorder flags. Calling it twice for one cell therefore gives different results.
    /// </summary>
    private string BuildStyleAttribute(SheetCell cell, bool pictureLayer, bool outer)
    {
        StringBuilder style = null;
        // Cells needing a redraw get a larger starting buffer because they also receive font, fill
        // and border declarations.
        if (cell.NeedsRedraw)
        {
            style = new StringBuilder(300);
        }
        else
        {
            style = new StringBuilder(150);
        }
        int width = cell.ContentWidth;
        // Each zero-width cell gets the current extraCount, which is then advanced, so successive
        // zero-width cells receive 0, 1, 2 and so on.
        if (width == 0)
        {
            style.Append(StringPool.Lookup(-187863166) + Layout.extraCount.ToString() + StringPool.Lookup(-187750150));
            Layout.extraCount++;
        }
        else if (cell.SpaceTotal == cell.ColumnSpan && cell.HiddenCount != 0)
        {
            int next = Layout.ajme.bmrm();
            style.Append(StringPool.Lookup(-187873455) + next.ToString() + StringPool.Lookup(-187750150));
            Layout.ajme.bmrn(cell.ColumnSpan - cell.HiddenCount);
        }
        // start marks where the style attribute begins, so the final step can drop it without
        // touching the attributes written before it.
        int start = style.Length;
        style.Append(StringPool.Lookup(-187864110));
        if (cell.HasHyperlinkFrame)
        {
            style.Append(StringPool.Lookup(-187873497));
        }
        if (cell.IsSpillTarget || pictureLayer && cell.NoPictures)
        {
            style.Append(StringPool.Lookup(-187873477));
        }
        if (cell.ColumnSpan > 1 && !cell.IsInMergeRange())
        {
            style.Append(StringPool.Lookup(-187864282));
        }
        if (cell.NeedsRedraw)
        {
            style.Append(StringPool.Lookup(-187873518));
        }
        bool hasOverlay = false;
        // Borders and alignment are written only for the outer or plain element; the picture layer
        // takes the branch below.
        if (!pictureLayer)
        {
            if (cell.PicturesPlaced && !cell.NoPictures)
            {
                style.Append(StringPool.Lookup(-187873302));
            }
            if (cell.HasPictures())
            {
                if (cell.NoPictures && cell.HasPicture)
                {
                    style.Append(StyleFormatter.GetHorizontalAlignmentName(cell.Style.bmkr()));
                    style.Append(';');
                }
                else
                {
                    style.Append(StringPool.Lookup(-187873332));
                }
            }
            if (cell.RightBorder != null)
            {
                AppendBorderSide(style, cell.RightBorder, BorderSide.RightBorder);
            }
            if (cell.BottomBorder != null)
            {
                AppendBorderSide(style, cell.BottomBorder, BorderSide.BottomBorder);
            }
            // A top border is written when the nearest earlier writer with a merged cell at this
            // cell's column index has that merge ending on the previous row and has no bottom
            // border. Writers without a merged cell there are passed over; a non-matching merged
            // cell stops the search.
            if (cell.Style.bmkc())
            {
                BorderSet4 borders = cell.Style.bmjt();
                BorderLine topLine = borders[BorderSide.TopBorder];
                if ((int)topLine.uwb() != 0 && Layout.GetSource().opj().aiff.Count > 0)
                {
                    for (HtmlSheetWriter parent = Parent; parent != null; parent = parent.Parent)
                    {
                        // Parent.Cells is indexed by this cell's column number, so the entry found
                        // is the one at that list position.
                        if (cell.Column < parent.Cells.Count)
                        {
                            SheetCell above = (SheetCell)parent.Cells[cell.Column];
                            if (above.HasMergeRange())
                            {
                                if (above.Merge.bhjo.bhlx + 1 != RowIndex || above.BottomBorder != null)
                                {
                                    break;
                                }
                                AppendBorderSide(style, topLine, BorderSide.TopBorder);
                                // Setting NoTopBorder keeps AppendBorders from writing the top
                                // border a second time.
                                cell.NoTopBorder = true;
                                break;
                            }
                        }
                    }
                }
                // On the outer element of a merged cell without an explicit right border, the
                // style's right and left borders are written here and flagged so the format step
                // skips them.
                if (outer && cell.RightBorder == null && cell.HasMergeRange())
                {
                    BorderLine rightLine = borders[BorderSide.RightBorder];
                    if ((int)rightLine.uwb() != 0)
                    {
                        AppendBorderSide(style, rightLine, BorderSide.RightBorder);
                        cell.NoRightBorder = true;
                    }
                    BorderLine leftLine = borders[BorderSide.LeftBorder];
                    if ((int)leftLine.uwb() != 0)
                    {
                        AppendBorderSide(style, leftLine, BorderSide.LeftBorder);
                        cell.NoLeftBorder = true;
                    }
                }
            }
        }
        else
        {
            // In the picture layer, a wpq picture on a formatted cell sets hasOverlay, which later
            // tells AppendFormatStyle to leave out the fill.
            if (cell.FormatIndex != 15 && cell.FormatIndex != -1 && cell.Pictures != null)
            {
                for (int i = 0; i < cell.Pictures.Count; i++)
                {
                    if (((PictureShape)cell.Pictures[i]).wpq)
                    {
                        style.Append(StringPool.Lookup(-187873372));
                        hasOverlay = true;
                        break;
                    }
                }
            }
            // Inner elements of merged cells get fixed markers for right and left borders instead
            // of full border declarations.
            if (!outer && cell.RightBorder == null && cell.HasMergeRange() && cell.Style.bmkc())
            {
                BorderSet4 borders = cell.Style.bmjt();
                if ((int)borders[BorderSide.RightBorder].uwb() != 0)
                {
                    style.Append(StringPool.Lookup(-187873388));
                }
                if ((int)borders[BorderSide.LeftBorder].uwb() != 0)
                {
                    style.Append(StringPool.Lookup(-187873681));
                }
            }
        }
        // Height uses ContentHeight for spanning or pictured cells under the same limit as
        // AppendCellAttributes, otherwise Height() for cells needing a redraw without placed
        // pictures.
        if (cell.IsSpanningOrPictured() && cell.RowSpan <= Layout.GetMaxColumn() + 1)
        {
            style.Append(StringPool.Lookup(-187864141));
            style.Append(ColorCodec.agrk(cell.ContentHeight()));
            style.Append(StringPool.Lookup(-187745888));
        }
        else if (cell.NeedsRedraw && !cell.PicturesPlaced)
        {
            style.Append(StringPool.Lookup(-187864141));
            style.Append(ColorCodec.agrk(cell.Height()));
            style.Append(StringPool.Lookup(-187745888));
        }
        // Width is written in points only when indexes are shown or pictures exist, and with
        // indexes shown only for single-column cells.
        if (width != 0)
        {
            if (ShowIndexes || cell.Pictures != null)
            {
                if (cell.ColumnSpan == 1 || !ShowIndexes)
                {
                    style.Append(StringPool.Lookup(-187863402)).Append(ColorCodec.agrk(Metrics.ToPoints(width))).Append(StringPool.Lookup(-187745888));
                }
            }
        }
        // Font, fill and border declarations come from the cell's format when it needs a redraw,
        // or on a non-picture layer when a formatted cell holds a wpq picture.
        if (cell.NeedsRedraw)
        {
            AppendFormatStyle(cell, style, pictureLayer, hasOverlay);
        }
        else if (!pictureLayer && cell.FormatIndex != 15 && cell.FormatIndex != -1 && cell.Pictures != null)
        {
            for (int i = 0; i < cell.Pictures.Count; i++)
            {
                if (((PictureShape)cell.Pictures[i]).wpq)
                {
                    AppendFormatStyle(cell, style, pictureLayer, hasOverlay);
                    break;
                }
            }
        }
        // When the cell has no gradient, no fill and zero bmiu, the style at the index from
        // aihl().bxnj is consulted (-1 when absent). If that style has a fill, an extra
        // declaration is added.
        if (!AppendGradient(cell, style) && cell.Style != null && cell.Style.bmjs() == BorderStyle4.None && cell.Style.bmiu == 0)
        {
            ColumnInfo2 info = Layout.GetSource().opj().aihl().bxnj;
            int index = info == null ? -1 : info.aark();
            if (Layout.GetSource().onn.bcwi(index).bmjs() != BorderStyle4.None)
            {
                style.Append(StringPool.Lookup(-187873721));
            }
        }
        if (cell.NeedsWidthFit())
        {
            style.Append(StringPool.Lookup(-187873703));
        }
        if (cell.RowSpan > 1 && cell.Style.bmkr() == Alignment8.Justify)
        {
            style.Append(StringPool.Lookup(-187873738));
        }
        if (pictureLayer && handler.byvz())
        {
            style.Append(StringPool.Lookup(-187873561));
        }
        if (cell.HasWrappedFragments())
        {
            style.Append(StringPool.Lookup(-187873497));
        }
        if (outer)
        {
            if (cell.NoPictures && cell.HasPicture)
            {
                style.Append(StyleFormatter.GetVerticalAlignmentName(cell.Style.bmks()));
                style.Append(';');
            }
            else
            {
                style.Append(StringPool.Lookup(-187873552));
            }
        }
        // If the text still ends in a single quote, everything from start on is removed, leaving
        // only the attributes written before the style; otherwise the attribute is closed.
        if (style[style.Length - 1] == '\'')
        {
            style.Remove(start, style.Length - start);
        }
        else
        {
            style.Append('\'');
        }
        return style.ToString();
    }

    /// <summary>
    /// Writes gradient declarations only for path or linear gradient fills. All seven helpers
    /// receive the same two colors and band, and the true result makes BuildStyleAttribute skip its
    /// fill fallback.
    /// </summary>
    private bool AppendGradient(SheetCell cell, StringBuilder sb)
    {
        CellFormat7 format = cell.Style;
        if (format == null)
        {
            return false;
        }
        if (format.bmlo() == ColorBand.PathGradient || format.bmlo() == ColorBand.LinearGradient)
        {
            Color from = format.bmjy();
            Color to = format.bmka();
            ColorBand band = format.bmlo();
            sb.Append(StyleFormatter.GetColorRangeStyle(from, to, band));
            sb.Append(StyleFormatter.GetGradientOutlineCss(from, to, band));
            sb.Append(StyleFormatter.GetGradientFilterCss(from, to, band));
            sb.Append(StyleFormatter.GetTextGradientCss(from, to, band));
            sb.Append(StyleFormatter.GetRadialGradientCss(from, to, band));
            sb.Append(StyleFormatter.GetLinearGradientCss(from, to, band));
            sb.Append(StyleFormatter.GetGradientBackgroundCss(from, to, band));
            return true;
        }
        return false;
    }

    /// <summary>
    /// Collects font, fill and border declarations in a separate buffer. The fill is left out when
    /// skipFill is set, and borders are left out on the picture layer.
    /// </summary>
    private void AppendFormatStyle(SheetCell cell, StringBuilder sb, bool pictureLayer, bool skipFill)
    {
        CellFormat7 format = cell.Style;
        if (format == null)
        {
            return;
        }
        StringBuilder css = new StringBuilder(100);
        AppendFont(format.bmkp(), css);
        if (!skipFill)
        {
            AppendFill(format, css);
        }
        if (!pictureLayer)
        {
            AppendBorders(cell, format, css);
        }
        sb.Append(css.ToString());
    }

    /// <summary>
    /// Writes each border the format has, skipping the top, right and left sides already written
    /// elsewhere. Those sides are then flagged, so repeated calls write them once; the bottom side
    /// has no flag and is written on every call.
    /// </summary>
    private void AppendBorders(SheetCell cell, CellFormat7 format, StringBuilder sb)
    {
        if (!format.bmjm(BorderFlags3.AnyBorder))
        {
            return;
        }
        if (format.bmjm(BorderFlags3.TopBorder) && !cell.NoTopBorder)
        {
            sb.Append(StringPool.Lookup(-187873590) + StyleFormatter.GetBorderSideCss(format, BorderSide.TopBorder, handler.byvq()) + StringPool.Lookup(-187745842));
            cell.NoTopBorder = true;
        }
        if (format.bmjm(BorderFlags3.RightBorder) && !cell.NoRightBorder)
        {
            sb.Append(StringPool.Lookup(-187873628) + StyleFormatter.GetBorderSideCss(format, BorderSide.RightBorder, handler.byvq()) + StringPool.Lookup(-187745842));
            cell.NoRightBorder = true;
        }
        if (format.bmjm(BorderFlags3.BottomBorder))
        {
            sb.Append(StringPool.Lookup(-187873616) + StyleFormatter.GetBorderSideCss(format, BorderSide.BottomBorder, handler.byvq()) + StringPool.Lookup(-187745842));
        }
        if (format.bmjm(BorderFlags3.LeftBorder) && !cell.NoLeftBorder)
        {
            sb.Append(StringPool.Lookup(-187873649) + StyleFormatter.GetBorderSideCss(format, BorderSide.LeftBorder, handler.byvq()) + StringPool.Lookup(-187745842));
            cell.NoLeftBorder = true;
        }
    }

    /// <summary>
    /// Writes the color, background and optional image declarations for the cell fill. Unset colors
    /// keep the initial defaults, and only patterned fills produce a pattern name and image.
    /// </summary>
    private void AppendFill(CellFormat7 format, StringBuilder sb)
    {
        string color = StringPool.Lookup(-187885819);
        string backColor = StringPool.Lookup(-187885819);
        string pattern = string.Empty;
        string image = string.Empty;
        BorderStyle4 fill = format.bmjs();
        if (fill == BorderStyle4.None)
        {
            color = StringPool.Lookup(-187703450);
        }
        else if (fill == BorderStyle4.Solid)
        {
            if (!format.bmip.anij())
            {
                color = StringPool.Lookup(-187750772) + ColorCodec.agrl(format.bmka());
            }
            pattern = StringPool.Lookup(-187885810);
        }
        else
        {
            // Patterned fills take color from bmjy() and background from bmka(), each only when
            // its color reference does not report anij().
            if (!format.bmio.anij())
            {
                color = StringPool.Lookup(-187750772) + ColorCodec.agrl(format.bmjy());
            }
            if (!format.bmip.anij())
            {
                backColor = StringPool.Lookup(-187750772) + ColorCodec.agrl(format.bmka());
            }
            pattern = StringPool.Lookup(-187746057) + IdGenerator.bgwc(format.bmjs());
            image = BuildPatternImage(format);
        }
        sb.Append(StringPool.Lookup(-187873640));
        sb.Append(color);
        sb.Append(';');
        sb.Append(StringPool.Lookup(-187868822));
        sb.Append(backColor);
        sb.Append(pattern);
        sb.Append(';');
        // The image declaration appears only for patterned fills, the only case that builds one.
        if (string.Empty != image)
        {
            sb.Append(StringPool.Lookup(-187868857));
            sb.Append(image);
            sb.Append(StringPool.Lookup(-187862174));
        }
    }

    /// <summary>
    /// Renders the fill's hatch pattern with fully opaque colors, using bmka() for the foreground
    /// and bmjy() for the background. The background becomes white when bmio reports anij(). The
    /// brush bytes are converted by PictureShape.wqd.
    /// </summary>
    private string BuildPatternImage(CellFormat7 format)
    {
        HatchStyle hatch = SpreadsheetHelpers.ToHatchStyle(format.bmjs());
        Color foreground = Color.FromArgb(255, format.bmka());
        Color background = Color.FromArgb(255, format.bmjy());
        if (format.bmio.anij())
        {
            background = Color.White;
        }
        GradientCapableBrush brush = new GradientCapableBrush(hatch, foreground, background);
        byte[] bytes = BrushBytes.qnh(brush);
        // The brush is disposed as soon as its bytes are taken, before the stream is built.
        brush.Dispose();
        using (MemoryStream stream = new MemoryStream())
        {
            stream.Write(bytes, 0, bytes.Length);
            return PictureShape.wqd((string)null, stream);
        }
    }

    /// <summary>
    /// Writes font declarations from the FontSpec: sizes, weights, decoration and family. The
    /// generic family suffix is written only when the handler supplies no fallback font.
    /// </summary>
    private void AppendFont(FontSpec font, StringBuilder sb)
    {
        sb.Append(StringPool.Lookup(-187868880));
        sb.Append(ColorCodec.agrk(font.tjf()));
        sb.Append(StringPool.Lookup(-187745888));
        sb.Append(StringPool.Lookup(-187868925));
        sb.Append(ColorCodec.agrl(font.tjj()));
        sb.Append(';');
        if (font.tin())
        {
            sb.Append(StringPool.Lookup(-187868911));
        }
        sb.Append(StringPool.Lookup(-187868696));
        sb.Append(ColorCodec.agrl(font.tix()));
        sb.Append(';');
        sb.Append(StringPool.Lookup(-187868731));
        // Decoration values are chosen from tis() and tja(); when neither is set a single
        // alternative value is written.
        if (font.tis())
        {
            sb.Append(StringPool.Lookup(-187768930));
        }
        if ((int)font.tja() != 0)
        {
            sb.Append(StringPool.Lookup(-187746028));
        }
        if (!font.tis() && (int)font.tja() == 0)
        {
            sb.Append(StringPool.Lookup(-187703450));
        }
        if (font.tis())
        {
            sb.Append(StringPool.Lookup(-187868718));
        }
        else
        {
            sb.Append(StringPool.Lookup(-187868750));
        }
        if ((int)font.tja() != 0)
        {
            sb.Append(StringPool.Lookup(-187868784));
            sb.Append(StyleParser2.BorderStyleName(font.tja()));
        }
        sb.Append(StringPool.Lookup(-187869065));
        sb.Append(QuoteIfNeeded(font.tjc()) + StringPool.Lookup(-187725979));
        // A handler-supplied font name is appended after the family and ends the declaration, so
        // tjb() is not consulted.
        if (handler != null && handler.byul() != null)
        {
            sb.Append(QuoteIfNeeded(handler.byul()) + StringPool.Lookup(-187745842));
            return;
        }
        // tjb() = 0 just terminates the declaration; values 1, 3 and 4 each pick their own suffix
        // and any other value uses the default one.
        if (font.tjb() == 0)
        {
            sb.Append(';');
            return;
        }
        switch (font.tjb())
        {
            case 1:
                sb.Append(StringPool.Lookup(-187886043));
                break;
            case 3:
                sb.Append(StringPool.Lookup(-187886022));
                break;
            case 4:
                sb.Append(StringPool.Lookup(-187886059));
                break;
            default:
                sb.Append(StringPool.Lookup(-187886040));
                break;
        }
    }

    /// <summary>
    /// Returns a fixed value for null or empty input, wraps the value in the same delimiter on both
    /// sides when AttributeWriter.bjzj reports true, and otherwise returns it unchanged.
    /// </summary>
    internal static string QuoteIfNeeded(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return StringPool.Lookup(-187751711);
        }
        if (AttributeWriter.bjzj(value))
        {
            return StringPool.Lookup(-187751795) + value + StringPool.Lookup(-187751795);
        }
        return value;
    }

    /// <summary>
    /// Writes the main runs and then the overflow runs inside an extra wrapper; either list may be
    /// absent.
    /// </summary>
    private void AppendFragments(SheetCell cell, StringBuilder sb)
    {
        if (cell.Fragments != null)
        {
            AppendRuns(sb, cell.Fragments, cell);
        }
        if (cell.OverflowFragments != null)
        {
            sb.Append(StringPool.Lookup(-187869117));
            AppendRuns(sb, cell.OverflowFragments, cell);
            sb.Append(StringPool.Lookup(-187874600));
        }
    }

    /// <summary>
    /// Writes rich-text runs with their font classes. For right or center alignment, runs from the
    /// last non-blank run onward are trimmed, and their trailing spaces are re-emitted as padding
    /// by AppendRun.
    /// </summary>
    private void AppendRuns(StringBuilder sb, ArrayList runs, SheetCell cell)
    {
        bool alignEnd = cell.Style.bmkr() == Alignment8.Right || cell.Style.bmkr() == Alignment8.Center;
        // Finds the index of the last run with visible text; with runs "ab", "c " and "  " it
        // stops at 1, and when every run is blank it ends at -1 so all runs are trimmed.
        int lastNonBlank = runs.Count - 1;
        for (; lastNonBlank >= 0; lastNonBlank--)
        {
            if (((TextRun2)runs[lastNonBlank]).bggv.Trim().Length > 0)
            {
                break;
            }
        }
        for (int i = 0; i < runs.Count; i++)
        {
            TextRun2 run = (TextRun2)runs[i];
            int fontIndex = -1;
            // fontIndex stays -1 when the run has no font or its key is missing from the host's
            // font map, and AppendRun then writes the text without a font wrapper.
            if (run.bggw != null && host.awwi().abvj.ContainsKey(run.bggw.tjo()))
            {
                fontIndex = (int)host.awwi().abvj[run.bggw.tjo()];
            }
            string text = run.bggv;
            bool trimEnd = alignEnd && i >= lastNonBlank;
            AppendRun(sb, run.bggw, fontIndex, text, cell, trimEnd);
        }
    }

    /// <summary>
    /// Writes wrapped text between an opening and a closing decoration, with the optional zip text
    /// before it and the optional OverflowRight text after it, each in its own wrapper.
    /// </summary>
    private void AppendWrappedText(SheetCell cell, StringBuilder sb)
    {
        FontSpec font = cell.Style.bmko();
        AppendFontDecoration(sb, font, true);
        if (cell.zip != null)
        {
            AppendSpan(cell.zip, cell, sb);
        }
        sb.Append(StyleFormatter.EncodeCellText(cell.WrappedText, handler.byux(), host.awvd, cell.Style, cell.Kind, Metrics, cell.Cell.IsSharedString()));
        if (cell.OverflowRight != null)
        {
            AppendSpan(cell.OverflowRight, cell, sb);
        }
        AppendFontDecoration(sb, font, false);
    }

    private void AppendSpan(string text, SheetCell cell, StringBuilder sb)
    {
        sb.Append(StringPool.Lookup(-187869117));
        sb.Append(StyleFormatter.EncodeCellText(text, handler.byux(), host.awvd, cell.Style, cell.Kind, Metrics, cell.Cell.IsSharedString()));
        sb.Append(StringPool.Lookup(-187874600));
    }

    /// <summary>
    /// Strike-style tiw() takes precedence over tiy(), so at most one pair is written; open and
    /// close must be called with the same font to stay balanced.
    /// </summary>
    private void AppendFontDecoration(StringBuilder sb, FontSpec font, bool open)
    {
        if (font == null)
        {
            return;
        }
        if (font.tiw())
        {
            sb.Append(open ? StringPool.Lookup(-187869136) : StringPool.Lookup(-187869139));
            return;
        }
        if (font.tiy())
        {
            sb.Append(open ? StringPool.Lookup(-187869173) : StringPool.Lookup(-187869180));
        }
    }

    /// <summary>
    /// Builds the complete element for a cell with an editor. It computes the style first, writes
    /// attributes, builds the inner text with scaling, shifting and decoration wrappers, applies
    /// rotation, then adds optional alignment wrappers and a link.
    /// </summary>
    private string RenderCellContent(SheetCell cell, bool pictureLayer)
    {
        if (cell.Cell == null)
        {
            return RenderEmptyCell(cell, pictureLayer);
        }
        StringBuilder html = new StringBuilder(150);
        // Style is built before the other attributes but appended after the value attributes; the
        // overflow title check later searches it.
        string style = BuildStyleAttribute(cell, pictureLayer, false);
        AppendCellAttributes(html, cell, true, pictureLayer);
        int availableWidth = 0;
        string content = string.Empty;
        CellEditor editor = cell.Cell;
        int contentWidth = cell.ContentWidth;
        if (cell.WrappedText != null)
        {
            content = cell.WrappedText;
            StringBuilder text = new StringBuilder(content.Length + 50);
            bool scaled = false;
            // Shrink-to-fit applies when bmle() holds and wrapping is off. With TextWidth 50 and
            // measured width 100 the ratio is 0.5, giving a first offset of (50 - 100) * 0.5 / 2 /
            // 50 * 100 = -25. The vertical term is -50 for top, 50 for bottom and 0 otherwise, and
            // the scale is 0.5.
            if (cell.Style.bmle() && !cell.Style.bmkt())
            {
                float measured = Metrics.MeasureWidth(cell.Style, cell.WrappedText);
                if (measured > cell.TextWidth && cell.TextWidth > 0f)
                {
                    float ratio = cell.TextWidth / measured;
                    editor.GetSize();
                    text.Append(StringPool.Lookup(-187869153));
                    text.Append(ColorCodec.agrk((double)((cell.TextWidth - measured) * ratio / 2f / cell.TextWidth * 100f)));
                    text.Append(StringPool.Lookup(-187868988));
                    switch (cell.Style.bmks())
                    {
                        case Alignment8.Top:
                            text.Append(ColorCodec.agrk((double)(-ratio * 100f)));
                            break;
                        case Alignment8.Bottom:
                            text.Append(ColorCodec.agrk((double)(ratio * 100f)));
                            break;
                        default:
                            text.Append(0);
                            break;
                    }
                    text.Append(StringPool.Lookup(-187868977));
                    text.Append(StringPool.Lookup(-187868976));
                    text.Append(ColorCodec.agrk((double)ratio));
                    text.Append(StringPool.Lookup(-187868995));
                    scaled = true;
                }
            }
            // A non-zero ShiftOffset is written as its absolute value and closed after the text.
            if (cell.ShiftOffset != 0)
            {
                text.Append(StringPool.Lookup(-187869049));
                text.Append(Math.Abs(cell.ShiftOffset));
                text.Append(StringPool.Lookup(-187874785));
            }
            AppendFontDecoration(text, cell.Style.bmko(), true);
            // A content width of zero encodes the whole text directly; a positive width uses
            // fragments for shared strings or wrapped text otherwise. A negative width leaves the
            // inner text empty.
            if (contentWidth == 0)
            {
                text.Append(StyleFormatter.EncodeCellText(content, handler.byux(), host.awvd, cell.Style, cell.Kind, Metrics, cell.Cell.IsSharedString()));
            }
            else if (contentWidth > 0)
            {
                if (editor.IsSharedString())
                {
                    AppendFragments(cell, text);
                }
                else
                {
                    AppendWrappedText(cell, text);
                }
                // availableWidth is recorded only on the positive-width path, so the overflow
                // title below is considered only there.
                availableWidth = cell.AvailableWidth;
            }
            AppendFontDecoration(text, cell.Style.bmko(), false);
            if (cell.ShiftOffset != 0)
            {
                text.Append(StringPool.Lookup(-187864847));
            }
            // A scaled cell gets two more closers after the text.
            if (scaled)
            {
                text.Append(StringPool.Lookup(-187864847));
                text.Append(StringPool.Lookup(-187864847));
            }
            content = text.ToString();
        }
        AppendValueAttributes(html, cell, style);
        if (!string.IsNullOrEmpty(style))
        {
            html.Append(style);
        }
        // When handler.byvy() is set and the cell has more room than its content, a title with the
        // escaped display text is added if the style or content contains the markers searched for.
        if (handler.byvy() && availableWidth > contentWidth)
        {
            if (style.IndexOf(StringPool.Lookup(-187868313)) > 0 || content.IndexOf(StringPool.Lookup(-187868300)) > 0)
            {
                html.Append(StringPool.Lookup(-187868343) + StyleFormatter.EscapeAttributeValue(cell.DisplayText) + StringPool.Lookup(-187750150));
            }
        }
        // The index script goes inside the opening tag for normal sheets and after the content for
        // page layout sheets.
        if (handler.byun() == SheetKind.Normal)
        {
            AppendIndexScript(html, cell);
        }
        html.Append('>');
        content = ApplyRotation(cell, content);
        bool rightAligned = cell.IsRightAligned();
        bool tiny = cell.IsTinyScale();
        // Right-aligned or tiny-scale content gets an extra wrapper; tiny scale adds a further
        // declaration unless the content already contains the searched text.
        if (rightAligned || tiny)
        {
            html.Append(StringPool.Lookup(-187868322));
            if (rightAligned)
            {
                html.Append(StringPool.Lookup(-187868373));
            }
            if (tiny)
            {
                if (rightAligned)
                {
                    html.Append(';');
                }
                html.Append(StringPool.Lookup(-187868411));
                if (!content.Contains(StringPool.Lookup(-187868399)))
                {
                    html.Append(StringPool.Lookup(-187868177));
                }
            }
            html.Append(StringPool.Lookup(-187864358));
        }
        // A link is opened only for cells with content. linkOpened reports the extra font wrapper
        // from AppendLinkStart, which is closed before the link closer.
        bool linkOpened = false;
        if (cell.HasContent())
        {
            linkOpened = AppendLinkStart(html, cell);
        }
        html.Append(content);
        if (handler.byun() == SheetKind.PageLayout)
        {
            AppendIndexScript(html, cell);
        }
        if (linkOpened)
        {
            html.Append(StringPool.Lookup(-187874600));
        }
        if (cell.HasContent())
        {
            html.Append(StringPool.Lookup(-187874601));
        }
        if (rightAligned || tiny)
        {
            html.Append(StringPool.Lookup(-187864847));
        }
        html.Append(StringPool.Lookup(-187863755));
        return html.ToString();
    }

    /// <summary>
    /// Wraps content in a rotation wrapper with the negated angle, so 45 becomes -45. Angles 0 and
    /// 255, or a missing editor or format, leave content unchanged. For ±90 degrees with top,
    /// center or bottom alignment, an extra offset and size string is computed first.
    /// </summary>
    private string ApplyRotation(SheetCell cell, string content)
    {
        CellEditor editor = cell.Cell;
        CellFormat7 format = cell.Style;
        if (editor == null || (format == null || format.bmkq() == 0 || format.bmkq() == 255))
        {
            return content;
        }
        int available = cell.AvailableWidth;
        int angle = -format.bmkq();
        string offset = string.Empty;
        if (format.bmks() == Alignment8.Bottom || (format.bmks() == Alignment8.Top || format.bmks() == Alignment8.Center))
        {
            if (format.bmkq() == 90 || format.bmkq() == -90)
            {
                Size size = editor.tom(cell.ContentWidth, UnitConverter3.msv(cell.ContentHeight(), (double)UnitConverter3.msv()), cell.Style);
                int height = size.Height;
                int width = size.Width;
                int total = cell.TotalWidth();
                int contentWidth = cell.ContentWidth;
                // charWidth is the measured width of one short string in the cell's style and is
                // the unit for the line and spacing estimates below.
                int charWidth = Metrics.MeasureWidth(cell.Style, StringPool.Lookup(-187750772));
                if (height > 0)
                {
                    int span = Math.Min(height, total);
                    if (height + charWidth > total)
                    {
                        span = Math.Max(height, total);
                    }
                    int chars = width / (charWidth * 2);
                    int lines = available / span + (available % span > 0 ? 1 : 0);
                    if (available > 0 && chars > 1 && chars > lines)
                    {
                        width = width * lines / chars;
                    }
                }
                int divisor = 1;
                // The offset is halved only when the available width exceeds the total by less
                // than one character, the content lacks the searched text, and it splits into
                // exactly two space-separated parts.
                if (available > total && available < total + charWidth && content.IndexOf(StringPool.Lookup(-187865054)) == -1 && content.Split(new char[] { ' ' }).Length == 2)
                {
                    divisor = 2;
                }
                // Integer division happens before the result becomes double, so (100 + 45) / 2
                // gives 72.
                double top = (total + width / divisor) / 2;
                double left = (height - contentWidth) / 2 + (total - height) / 2;
                // Without wrapping, the vertical alignment moves top: bottom subtracts (total -
                // height) / 2, center sets 0, and top subtracts (total + height) / 2. Center,
                // General and Right horizontal alignments recentre left.
                if (!format.bmkt())
                {
                    if (format.bmks() == Alignment8.Bottom)
                    {
                        top -= (total - height) / 2;
                    }
                    else if (format.bmks() == Alignment8.Center)
                    {
                        top = 0d;
                    }
                    else if (format.bmks() == Alignment8.Top)
                    {
                        top -= (total + height) / 2;
                    }
                    if (format.bmkr() == Alignment8.Center || format.bmkr() == Alignment8.General || format.bmkr() == Alignment8.Right)
                    {
                        left = (height - contentWidth) / 2;
                    }
                }
                // The written extent is the full total width when wrapping and the measured height
                // otherwise.
                int extent = 0;
                if (format.bmkt())
                {
                    extent = total;
                }
                else
                {
                    extent = height;
                }
                // Negative angles adjust top by the cosine for centered text, and left by the sine
                // for vertically centered text. The number of wrapped lines comes from the
                // measured text width over the total.
                if (format.bmkq() < 0)
                {
                    double radians = AngleConversion.ToRadians(format.bmkq());
                    if (format.bmkr() == Alignment8.Center)
                    {
                        top *= Math.Cos(radians);
                    }
                    if (format.bmks() == Alignment8.Center)
                    {
                        int lineCount = 1;
                        if (format.bmkt())
                        {
                            lineCount = (int)Math.Ceiling((double)Metrics.MeasureWidth(cell.Style, cell.WrappedText) / (double)total);
                        }
                        left = -(extent / 2 - charWidth * lineCount) * Math.Sin(radians);
                    }
                }
                StringBuilder sb = new StringBuilder(StringPool.Lookup(-187863402));
                sb.Append(extent);
                sb.Append(StringPool.Lookup(-187874767));
                sb.Append(contentWidth);
                // Negative offsets pick a different property string and write the absolute value;
                // invariant culture keeps the decimal point as '.'.
                if (top >= 0d)
                {
                    sb.Append(StringPool.Lookup(-187868220));
                    sb.Append(top.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    sb.Append(StringPool.Lookup(-187874747));
                    sb.Append(Math.Abs(top).ToString(CultureInfo.InvariantCulture));
                }
                sb.Append(StringPool.Lookup(-187886457));
                if (left >= 0d)
                {
                    sb.Append(StringPool.Lookup(-187868206));
                    sb.Append(left.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    sb.Append(StringPool.Lookup(-187868242));
                    sb.Append(Math.Abs(left).ToString(CultureInfo.InvariantCulture));
                }
                sb.Append(StringPool.Lookup(-187886457));
                if (cell.IsTinyScale())
                {
                    sb.Append(StringPool.Lookup(-187873703));
                }
                offset = sb.ToString();
            }
        }
        string prefix = StringPool.Lookup(-187868229);
        if (cell.Style.bmkt())
        {
            prefix = string.Empty;
        }
        // The negated angle is inserted five times into the wrapper; the prefix is dropped when
        // wrapping is on.
        content = StringPool.Lookup(-187868322) + prefix + offset + StringPool.Lookup(-187868259) + angle.ToString() + StringPool.Lookup(-187868556) + angle.ToString() + StringPool.Lookup(-187868585) + angle.ToString() + StringPool.Lookup(-187868611) + angle.ToString() + StringPool.Lookup(-187868642) + angle.ToString() + StringPool.Lookup(-187868424) + content + StringPool.Lookup(-187864847);
        return content;
    }

    /// <summary>
    /// Writes script markup only when handler.byum() is true and Layout.KeyIndex has an entry for
    /// the cell key. Page layout writes entry.srz three times; otherwise entry.sry is written with
    /// the content width and the row width in pixels from ComputeWidth.
    /// </summary>
    private void AppendIndexScript(StringBuilder sb, SheetCell cell)
    {
        if (!handler.byum())
        {
            return;
        }
        agz entry = (agz)Layout.KeyIndex[cell.CellKey];
        if (entry == null)
        {
            return;
        }
        if (handler.byun() == SheetKind.PageLayout)
        {
            int index = entry.srz;
            sb.Append(StringPool.Lookup(-187868466));
            sb.Append(index);
            sb.Append(StringPool.Lookup(-187868499));
            sb.Append(index);
            sb.Append(StringPool.Lookup(-187864663));
            sb.Append(index);
            sb.Append(StringPool.Lookup(-187864653));
            return;
        }
        sb.Append(StringPool.Lookup(-187868544));
        sb.Append(entry.sry);
        sb.Append(StringPool.Lookup(-187867799));
        sb.Append(cell.ContentWidth);
        sb.Append(',');
        double width = ComputeWidth();
        sb.Append(host.awwh().ToPixels(width));
        sb.Append(StringPool.Lookup(-187867792));
        sb.Append(StringPool.Lookup(-187867840));
        sb.Append(entry.sry);
        sb.Append(StringPool.Lookup(-187867860));
    }

    /// <summary>
    /// Writes data attributes carrying the cell's display value and formula; most of them are
    /// suppressed when host.awwe() is true.
    /// </summary>
    private void AppendValueAttributes(StringBuilder sb, SheetCell cell, string style)
    {
        switch (cell.Kind)
        {
            case CellKind3.Number:
            case CellKind3.DateTime:
                // Numbers and dates write a marker under General alignment, and the display text
                // when the shown text differs from it.
                if (cell.DisplayText != null)
                {
                    if (cell.Style.bmkr() == Alignment8.General)
                    {
                        sb.Append(StringPool.Lookup(-187867841));
                    }
                    if (cell.WrappedText != cell.DisplayText && !host.awwe())
                    {
                        sb.Append(StringPool.Lookup(-187867894)).Append(cell.DisplayText).Append('\'');
                    }
                }
                break;
            // Booleans and errors always get the centering attribute and, unless host.awwe() is
            // true, their display text.
            case CellKind3.Boolean:
            case CellKind3.Error:
                sb.Append(StringPool.Lookup(-187873440));
                if (!host.awwe())
                {
                    sb.Append(StringPool.Lookup(-187867877)).Append(cell.DisplayText).Append('\'');
                }
                break;
            default:
                string text = cell.DisplayText;
                // Text cells write the escaped display text when no overflow or zip text exists
                // and the shown text differs, or when a formula cell with rotation other than 255
                // shows text starting with '='.
                if (cell.OverflowRight == null && (cell.zip == null && cell.WrappedText != cell.DisplayText) || cell.Formula != null && cell.Style.bmkq() != 255 && text != null && text.Length > 0 && text[0] == '=')
                {
                    if (!host.awwe())
                    {
                        sb.Append(StringPool.Lookup(-187867672)).Append(StyleFormatter.EscapeAttributeValue(cell.DisplayText)).Append('\'');
                    }
                }
                break;
        }
        string formula = cell.Formula;
        // The formula is written escaped when handler.byvx() is set; array formulas also get the
        // cell key attribute.
        if (handler.byvx())
        {
            if (formula != null && formula.Length > 0 && !host.awwe())
            {
                if (cell.Cell.IsArrayFormulaChecked())
                {
                    sb.Append(StringPool.Lookup(-187867655) + cell.CellKey + StringPool.Lookup(-187750150));
                }
                sb.Append(StringPool.Lookup(-187867689)).Append(StyleFormatter.EscapeHtmlText(formula)).Append('\'');
            }
        }
    }

    private void AppendOverflowTitle(StringBuilder sb, SheetCell cell, string style)
    {
        if (!handler.byvy())
        {
            return;
        }
        if (cell.AvailableWidth <= cell.ContentWidth)
        {
            return;
        }
        if (style.IndexOf(StringPool.Lookup(-187868313)) > 0 || cell.HasOverflowFragments())
        {
            sb.Append(StringPool.Lookup(-187868343) + cell.DisplayText + StringPool.Lookup(-187750150));
        }
    }

    /// <summary>
    /// Writes the note or cached-value title and the link opening, and returns true when it also
    /// opened a font wrapper the caller must close. When both a note and a cached value exist, the
    /// note goes into its own markup and the cached value becomes the title.
    /// </summary>
    private bool AppendLinkStart(StringBuilder sb, SheetCell cell)
    {
        string title = null;
        if (cell.Note != null && cell.CachedValue != null)
        {
            sb.Append(StringPool.Lookup(-187867737));
            sb.Append(cell.Note);
            sb.Append(StringPool.Lookup(-187867721));
            title = cell.CachedValue;
        }
        else
        {
            title = cell.Note == null ? cell.CachedValue : cell.Note;
        }
        sb.Append(StringPool.Lookup(-187867718));
        if (title != null)
        {
            sb.Append(StringPool.Lookup(-187867764));
            sb.Append(title);
            sb.Append(StringPool.Lookup(-187867757));
        }
        if (cell.Hyperlink != null)
        {
            string address = GetLinkAddress(cell.Hyperlink);
            int colon = address.IndexOf(':');
            int linkKind = cell.Hyperlink.ClassifyTarget(host.awvj.apnn());
            sb.Append(StringPool.Lookup(-187867750));
            // Kind 1 addresses whose colon is at index 0 or 1, such as "C:\a", or that start with
            // the checked prefix, get one prefix. Other kind 1 addresses get another prefix only
            // when host.awvv is set.
            if (linkKind == 1 && colon <= 1 && (colon != -1 || address.StartsWith(StringPool.Lookup(-187868055))))
            {
                sb.Append(StringPool.Lookup(-187804509));
            }
            else if (host.awvv && linkKind == 1)
            {
                sb.Append(StringPool.Lookup(-187815485));
            }
            sb.Append(EncodeLinkAddress(address));
            sb.Append(StringPool.Lookup(-187867757));
            if (cell.HasHyperlinkFrame)
            {
                sb.Append(StringPool.Lookup(-187868048));
            }
            if (linkKind == 0 || linkKind == 1)
            {
                sb.Append(StringPool.Lookup(-187868065));
                sb.Append(StyleFormatter.bsvb(handler.bywh()));
                sb.Append('"');
            }
        }
        sb.Append('>');
        bool opened = false;
        // Formatted cells (FormatIndex not 15 or -1) get a font wrapper inside the link, which is
        // why the caller closes it first.
        if (cell.FormatIndex != 15 && cell.FormatIndex != -1)
        {
            opened = true;
            sb.Append(StringPool.Lookup(-187868116));
            AppendFont(cell.Style.bmkp(), sb);
            sb.Append(StringPool.Lookup(-187864358));
        }
        return opened;
    }

    private string WrapFontDecoration(SheetCell cell, string text)
    {
        if (cell.Style != null)
        {
            FontSpec font = cell.Style.bmko();
            if (font != null)
            {
                if (font.tiw())
                {
                    text = StringPool.Lookup(-187869136) + text + StringPool.Lookup(-187869139);
                }
                else if (font.tiy())
                {
                    text = StringPool.Lookup(-187869173) + text + StringPool.Lookup(-187869180);
                }
            }
        }
        return text;
    }

    /// <summary>
    /// Writes one border declaration. An unknown side writes nothing, and a style name equal to the
    /// value AppendFill writes for a missing fill is closed with ';' and no color.
    /// </summary>
    private void AppendBorderSide(StringBuilder sb, BorderLine line, BorderSide side)
    {
        switch (side)
        {
            case BorderSide.RightBorder:
                sb.Append(StringPool.Lookup(-187873628));
                break;
            case BorderSide.BottomBorder:
                sb.Append(StringPool.Lookup(-187873616));
                break;
            case BorderSide.LeftBorder:
                sb.Append(StringPool.Lookup(-187873649));
                break;
            case BorderSide.TopBorder:
                sb.Append(StringPool.Lookup(-187873590));
                break;
            default:
                return;
        }
        string lineStyle = StyleFormatter.GetBorderLineName(line.uwb(), handler.byvq());
        sb.Append(lineStyle);
        if (lineStyle != StringPool.Lookup(-187703450))
        {
            // An explicit color from uvx() is written unless uvt reports anij(), in which case a
            // fixed color string is used.
            if (!line.uvt.anij())
            {
                sb.Append(StringPool.Lookup(-187868104));
                sb.Append(ColorCodec.agrl(line.uvx()));
                sb.Append(';');
                return;
            }
            sb.Append(StringPool.Lookup(-187868157));
            return;
        }
        sb.Append(';');
    }

    /// <summary>
    /// Resolves a link into an href. Sheet references become a sheet prefix plus a defined name or
    /// a range, with the current sheet's name blanked. Other paths matching a defined name resolve
    /// to that name, and anything else falls back to the path or the link's display text.
    /// </summary>
    private string GetLinkAddress(CellLink link)
    {
        string sheetName = null;
        CellRange6 range;
        bool isSheetReference = StyleFormatter.TryParseSheetReference(host.awvj.apnn(), link, out sheetName, out range);
        if (!isSheetReference)
        {
            // A non-sheet link with no sheet name and a range holding exactly the checked field
            // values gets the prefix plus its path directly.
            if (sheetName == null && range.bhly == 1 && range.bhlw == 1 && range.bhlz == 0 && range.bhlx == 0)
            {
                return string.Concat(StringPool.Lookup(-187750772), link.GetPath());
            }
        }
        EntryCollection13 names = host.awvj.apnn().bcvx();
        if (isSheetReference)
        {
            if (sheetName == Layout.GetSource().opo())
            {
                sheetName = string.Empty;
            }
            string target = string.Empty;
            // A path without '!' is treated as a defined name and replaced by its canonical name.
            if (link.GetPath().IndexOf('!') == -1)
            {
                int index = FindNameIndex(names, link.GetPath());
                target = string.Concat(StringPool.Lookup(-187750772), GetCanonicalName(names, index));
            }
            else
            {
                target = StyleFormatter.GetColorLiteral(range);
            }
            return string.Concat(host.awwg(sheetName), target);
        }
        int count = names.Count;
        for (int i = 0; i < count; i++)
        {
            NameEntry entry = names[i];
            if (link.GetPath() != null)
            {
                // A path matching either form of a name's text resolves to the canonical name,
                // prefixed by its area's sheet when the name has an area.
                if (link.GetPath().Equals(entry.bjee()) || link.GetPath().Equals(entry.bjed()))
                {
                    CellRange4 area = entry.bjdu(false);
                    string name = GetCanonicalName(names, i);
                    if (area != null)
                    {
                        return string.Concat(host.awwg(area.SheetName()), StringPool.Lookup(-187750772), name);
                    }
                    return string.Concat(StringPool.Lookup(-187750772), name);
                }
            }
        }
        if (link.GetPath() != null)
        {
            return link.GetPath();
        }
        return link.LoadDisplayText();
    }

    /// <summary>
    /// Returns null or empty input unchanged. An address whose lowercase form, with spaces and
    /// control characters removed, begins with a javascript: or vbscript: scheme yields an empty
    /// string, so "  JavaScript:x" returns "". Otherwise the five HTML-special characters are
    /// escaped, and the spaces and control characters are kept.
    /// </summary>
    private static string EncodeLinkAddress(string address)
    {
        if (string.IsNullOrEmpty(address))
        {
            return address;
        }
        StringBuilder compact = new StringBuilder(address.Length);
        foreach (char c in address)
        {
            if (c > ' ')
            {
                compact.Append(char.ToLowerInvariant(c));
            }
        }
        string scheme = compact.ToString();
        if (scheme.StartsWith("javascript:", StringComparison.Ordinal) || scheme.StartsWith("vbscript:", StringComparison.Ordinal))
        {
            return string.Empty;
        }
        StringBuilder encoded = new StringBuilder(address.Length + 16);
        foreach (char c in address)
        {
            switch (c)
            {
                case '&':
                    encoded.Append("&amp;");
                    break;
                case '"':
                    encoded.Append("&quot;");
                    break;
                case '\'':
                    encoded.Append("&#39;");
                    break;
                case '<':
                    encoded.Append("&lt;");
                    break;
                case '>':
                    encoded.Append("&gt;");
                    break;
                default:
                    encoded.Append(c);
                    break;
            }
        }
        return encoded.ToString();
    }

    /// <summary>
    /// Returns the index of the first name whose bjed() text equals name exactly, or -1.
    /// </summary>
    private int FindNameIndex(EntryCollection13 names, string name)
    {
        for (int count = names.Count, i = 0; i < count; i++)
        {
            if (names[i].bjed().Equals(name))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Names sharing an area collapse onto the earliest such entry: if entries 0 and 3 refer to the
    /// same address, index 3 returns entry 0's name. Names without an area return their own text.
    /// </summary>
    private string GetCanonicalName(EntryCollection13 names, int index)
    {
        NameEntry entry = names[index];
        CellRange4 area = entry.bjdu(false);
        if (area == null)
        {
            return entry.bjed();
        }
        string address = area.Address();
        for (int i = 0; i < index; i++)
        {
            CellRange4 other = names[i].bjdu(false);
            if (other != null && address.Equals(other.Address()))
            {
                return names[i].bjed();
            }
        }
        return entry.bjed();
    }

    /// <summary>
    /// Writes one run. A known font index adds a class element with decoration around the text, and
    /// trailing spaces removed under trimEnd are written back as repeated padding; "ab  " writes
    /// "ab" plus two padding entries.
    /// </summary>
    private void AppendRun(StringBuilder sb, FontSpec font, int fontIndex, string text, SheetCell cell, bool trimEnd)
    {
        if (fontIndex != -1)
        {
            sb.Append(StringPool.Lookup(-187868132));
            sb.Append(handler.byvm());
            sb.Append(StringPool.Lookup(-187748261));
            sb.Append(ColorCodec.agrl(fontIndex));
            sb.Append(StringPool.Lookup(-187867928));
            if (font.tis())
            {
                sb.Append(StringPool.Lookup(-187768930));
            }
            if ((int)font.tja() != 0)
            {
                sb.Append(StringPool.Lookup(-187746028));
            }
            if (!font.tis() && (int)font.tja() == 0)
            {
                sb.Append(StringPool.Lookup(-187703450));
            }
            sb.Append(StringPool.Lookup(-187867957));
            if (font.tiw())
            {
                sb.Append(StringPool.Lookup(-187869136));
            }
            else if (font.tiy())
            {
                sb.Append(StringPool.Lookup(-187869173));
            }
        }
        int padding = 0;
        if (trimEnd)
        {
            string original = text;
            text = text.TrimEnd();
            padding = original.Length - text.Length;
        }
        string encoded = StyleFormatter.EncodeCellText(text, handler.byux(), host.awvd, cell.Style, cell.Kind, Metrics, cell.Cell.IsSharedString());
        sb.Append(encoded);
        if (fontIndex != -1)
        {
            if (font.tiw())
            {
                sb.Append(StringPool.Lookup(-187869139));
            }
            else if (font.tiy())
            {
                sb.Append(StringPool.Lookup(-187869180));
            }
        }
        if (padding > 0)
        {
            sb.Append(StringPool.Lookup(-187869117));
            while (padding-- > 0)
            {
                sb.Append(StringPool.Lookup(-187746080));
            }
            sb.Append(StringPool.Lookup(-187874600));
        }
        if (fontIndex != -1)
        {
            sb.Append(StringPool.Lookup(-187871705));
        }
    }

    /// <summary>
    /// Cells without an editor get only attributes and style, plus cached-value markup when
    /// present. The picture-layer flag affects only the style.
    /// </summary>
    private string RenderEmptyCell(SheetCell cell, bool pictureLayer)
    {
        StringBuilder html = new StringBuilder(50);
        string style = BuildStyleAttribute(cell, pictureLayer, false);
        AppendCellAttributes(html, cell, true, false);
        html.Append(style);
        html.Append('>');
        if (cell.CachedValue != null)
        {
            html.Append(StringPool.Lookup(-187867737));
            html.Append(cell.CachedValue);
            html.Append(StringPool.Lookup(-187697730));
            html.Append(StringPool.Lookup(-187874601));
        }
        html.Append(StringPool.Lookup(-187863755));
        return html.ToString();
    }

    /// <summary>
    /// True when any of the four pending lists holds at least one entry; null lists count as empty.
    /// </summary>
    internal bool HasPendingContent()
    {
        if (PendingBlocks != null && PendingBlocks.Count != 0)
        {
            return true;
        }
        if (Charts != null && Charts.Count != 0)
        {
            return true;
        }
        if (Drawings != null && Drawings.Count != 0)
        {
            return true;
        }
        return Notes != null && Notes.Count != 0;
    }

    /// <summary>
    /// True for a row with no source, no cells and no pending lists. With handler.byvr() set, it is
    /// also true when the source row is empty with no first cell and no stored cell carries
    /// pictures. A null Section with stored cells gives false.
    /// </summary>
    internal bool IsEmpty()
    {
        if (Section == null && Cells.Count == 0)
        {
            if (PendingBlocks == null || PendingBlocks.Count == 0)
            {
                if (Charts == null || Charts.Count == 0)
                {
                    if (Drawings == null || Drawings.Count == 0)
                    {
                        if (Notes == null || Notes.Count == 0)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        if (handler.byvr() && Section != null && Section.IsEmpty() && Section.FindFirstCell() == null)
        {
            for (int i = 0; i < Cells.Count; i++)
            {
                SheetCell cell = (SheetCell)Cells[i];
                if (cell.Pictures != null && cell.Pictures.Count > 0)
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Passes the covered row range to mcc; at row 10 with SpanCount 3 it asks for rows 10 to 12,
    /// and AppendIndexScript converts the result to pixels.
    /// </summary>
    internal double ComputeWidth()
    {
        int lastRow = RowIndex + SpanCount - 1;
        return Layout.GetSource().opj().aify().bigd.mcc(RowIndex, lastRow);
    }

    /// <summary>
    /// With start -1 the row is looked up directly. Otherwise rows are scanned from start for one
    /// whose GetCount() equals target, returning null once a larger value appears, so the early
    /// exit relies on ascending GetCount() order.
    /// </summary>
    internal Row FindRowAt(int start, int target)
    {
        RowCollection2 rows = Layout.GetSource().opj().aify();
        if (start == -1)
        {
            return rows.GetCellWithOptions(target, true, false, false);
        }
        for (; start < rows.GetRowCount(); start++)
        {
            Row row = rows.GetRow(start);
            if (row.GetCount() == target)
            {
                return row;
            }
            if (row.GetCount() > target)
            {
                return null;
            }
        }
        return null;
    }
}
