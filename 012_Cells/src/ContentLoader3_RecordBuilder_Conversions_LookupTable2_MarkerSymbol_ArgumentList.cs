/*
 * Loads a stream of packaged entries into a workbook, and also holds chart-marker drawing, a
 * sequence wrapper, a range-record builder and value conversions. ContentLoader3 rewinds the input
 * after sniffing a charset declaration in its first lines, splits it into entries with that
 * encoding, and keeps them in a store that the parser settings use as a resolver. It then loads
 * either one chosen document or, when no entry names the main document, every document entry after
 * merging style rules gathered from all style entries. MarkerSymbol turns a point size into device
 * pixels and draws one marker shape centred on a point with its brush set and line style. The
 * remaining classes are stateless helpers or plain holders of the data given to them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;

/// <summary>
/// Drives a single load: Load must run once per stream, and it closes every entry stream when
/// processing ends, even on failure.
/// </summary>
internal sealed class ContentLoader3
{
    /// <summary>
    /// Style rules merged from all style entries; it stays null unless the pass over many entries
    /// runs, so ProcessDocument adds rules only in that case.
    /// </summary>
    private Hashtable styleRules;

    [TrackedAttribute]
    private Workbook workbook;

    private ParserSettings settings;

    /// <summary>
    /// Receives the entries read from the input and is passed to the settings as resolver, so the
    /// parser can reach sibling entries while a document loads.
    /// </summary>
    private EntryStreamStore entryStore;

    [TrackedAttribute]
    private Encoding encoding = Encoding.UTF8;

    /// <summary>
    /// Options of any other type than ParserSettings, or null, are replaced by fresh default
    /// settings, so the caller's object is used only when it already has that type.
    /// </summary>
    public ContentLoader3(Workbook workbook, ControlProperties options)
    {
        this.workbook = workbook;
        entryStore = new EntryStreamStore();
        if (options == null || !(options is ParserSettings))
        {
            settings = new ParserSettings();
        }
        else
        {
            settings = (ParserSettings)options;
        }
        // The resolver must be set before ProcessEntries, because document loading reads sibling
        // entries through these settings.
        settings.setResolver(entryStore);
    }

    /// <summary>
    /// The encoding is detected first, because ReadEntries decodes the entries with it and
    /// DetectEncoding rewinds the stream to position 0 for that second read.
    /// </summary>
    public void Load(Stream stream)
    {
        EntryReader reader = new EntryReader();
        encoding = DetectEncoding(stream);
        entryStore.SetEntries(reader.ReadEntries(stream, encoding));
        try
        {
            ProcessEntries();
        }
        finally
        {
            // Runs even when a document fails to load, so no entry stream stays open after Load
            // returns or throws.
            entryStore.CloseStreams();
        }
    }

    /// <summary>
    /// Reads lines until one that starts with a pooled prefix also has a pooled token after its
    /// first ';'; the text after that token becomes the encoding name. It falls back to UTF-8 when
    /// nothing matches, and requires a seekable stream because of the final rewind.
    /// </summary>
    private Encoding DetectEncoding(Stream stream)
    {
        int lineCount = 0;
        // The reader is not disposed, since disposing a StreamReader also closes the underlying
        // stream, which Load still reads after this method.
        StreamReader streamReader = new StreamReader(stream);
        lineCount = 0;
        Encoding result = Encoding.UTF8;
        while (streamReader.Peek() != -1)
        {
            string line = streamReader.ReadLine();
            lineCount++;
            // Since the count rises before this check, at most 30 lines are examined; the 31st
            // line read ends the scan unexamined.
            if (lineCount > 30)
            {
                break;
            }
            string lowered = line.Trim().ToLower();
            if (lowered.StartsWith(StringPool.Lookup(-187845026)))
            {
                // Only the text between the first and second ';' is searched; a declaration with
                // no ';' never yields a match.
                string[] parts = lowered.Split(';');
                if (parts.Length > 1)
                {
                    string part = parts[1];
                    int charsetIndex = part.IndexOf(StringPool.Lookup(-187845077));
                    if (charsetIndex != -1)
                    {
                        // The value starts 8 characters past the start of the match and runs to
                        // the end of that part, with ValueParser.TrimChars stripped from both
                        // ends.
                        int valueStart = charsetIndex + 8;
                        // Encoding.GetEncoding throws for an unknown name. As in
                        // GetEntryEncoding, UTF-8 is used then.
                        try
                        {
                            result = Encoding.GetEncoding(part.Substring(valueStart).Trim(ValueParser.TrimChars));
                        }
                        catch (Exception)
                        {
                            result = Encoding.UTF8;
                        }
                        break;
                    }
                }
            }
        }
        // Rewinding lets ReadEntries start from the beginning; on a non-seekable stream this
        // assignment throws.
        stream.Position = 0L;
        return result;
    }

    /// <summary>
    /// Chooses one of three paths: with several entries and a pooled index entry, only the document
    /// named there is loaded; with exactly one entry, that entry is loaded; otherwise style entries
    /// are merged first and every matching document entry is loaded.
    /// </summary>
    private void ProcessEntries()
    {
        List<StreamDescriptor> entries = entryStore.GetEntries();
        // The index entry is found by the last segment of its name; when it is missing, several
        // entries fall through to the merging path below.
        Stream mimeStream = FindStream(entries, StringPool.Lookup(-187883309));
        if (entries.Count > 1)
        {
            if (mimeStream != null)
            {
                // Parses the index entry, takes the first element with a pooled tag name, and
                // reads a matching child value as the path of the main document.
                string path = NodeLookup.FindChildValueMatch((Node2)(ElementNode5)NodeLookup.ParseStream(mimeStream, null, false).GetElementsByTagName(StringPool.Lookup(-187845064))[0], StringPool.Lookup(-187843266), true);
                // Only the part after the last '/' is kept, because FindStream matches on final
                // name segments; a path with no '/' is kept whole.
                string fileName = path.Substring(path.LastIndexOf('/') + 1);
                Stream document = FindStream(entries, fileName);
                if (document == null)
                {
                    // A second lookup retries the name with a pooled suffix appended when the
                    // plain name has no match.
                    document = FindStream(entries, fileName + StringPool.Lookup(-187815463));
                }
                ProcessDocument(document);
                return;
            }
        }
        // Zero entries reach the merging path, which then builds an empty rule table and loads
        // nothing.
        if (entries.Count == 1)
        {
            ProcessDocument(entries[0].Stream);
            return;
        }
        IEnumerator enumerator = entries.GetEnumerator();
        // First pass: each entry whose content type contains a pooled token is loaded only to
        // collect its style rules.
        styleRules = new Hashtable();
        while (enumerator.MoveNext())
        {
            StreamDescriptor entry = (StreamDescriptor)enumerator.Current;
            if (entry.ContentType.IndexOf(StringPool.Lookup(-187845109)) == -1)
            {
                continue;
            }
            ISheetContext context = new ISheetContext(null, entry.Stream, workbook, settings);
            context.Load(entry.Stream, null);
            // A key found in a later entry replaces the earlier value, so with duplicate selectors
            // the last entry in store order wins.
            foreach (string key in context.StyleSheet.GetRules().Keys)
            {
                if (styleRules.ContainsKey(key))
                {
                    styleRules[key] = context.StyleSheet.GetRules()[key];
                }
                else
                {
                    styleRules.Add(key, context.StyleSheet.GetRules()[key]);
                }
            }
        }
        enumerator = entries.GetEnumerator();
        while (enumerator.MoveNext())
        {
            StreamDescriptor document = (StreamDescriptor)enumerator.Current;
            // Second pass: only entries with exactly this content type are loaded; CanRead is
            // false for a stream that has already been closed, which skips it.
            if (document.ContentType == StringPool.Lookup(-187845091) && document.Stream.CanRead)
            {
                ProcessDocument(document.Stream);
            }
        }
    }

    /// <summary>
    /// Finds the entry that owns this exact stream object and returns its declared encoding, or
    /// UTF-8 when the entry is absent, has no name, or names an unknown encoding.
    /// </summary>
    private Encoding GetEntryEncoding(Stream stream)
    {
        string encodingName = string.Empty;
        foreach (StreamDescriptor item in entryStore.GetEntries())
        {
            // Matching uses reference equality, so a wrapper around the same data does not count
            // as a match.
            if ((object)item.Stream == stream)
            {
                encodingName = item.Encoding;
                break;
            }
        }
        Encoding result;
        if (!string.IsNullOrEmpty(encodingName))
        {
            try
            {
                result = Encoding.GetEncoding(encodingName);
            }
            catch (Exception)
            {
                result = Encoding.UTF8;
            }
        }
        else
        {
            result = Encoding.UTF8;
        }
        return result;
    }

    /// <summary>
    /// Loads one document stream into the workbook and always closes it, even when loading throws.
    /// </summary>
    private void ProcessDocument(Stream stream)
    {
        try
        {
            // The detected encoding is stored in the parser settings and then copied from there
            // into the workbook settings, so both hold the same value.
            settings.setHtmlEncoding(encoding);
            workbook.GetSettings().SetEncoding(settings.getHtmlEncoding());
            string absolutePath = StyleFormatter.GetStreamFileName(stream);
            ISheetContext context = new ISheetContext(absolutePath, stream, workbook, settings);
            // Merged rules are added before Load so the document's own parsing sees them; they
            // come first, before the document's own rules are read.
            if (styleRules != null)
            {
                context.StyleSheet.AddRules(styleRules);
            }
            context.Load(absolutePath, stream, null);
            // Styles are applied to the parsed content before HasContent is checked, and the
            // workbook is filled only when that check passes, so an empty document leaves the
            // workbook untouched.
            context.StyleSheet.Apply();
            if (context.HasContent())
            {
                context.Load(workbook, settings.getHtmlEncoding());
            }
        }
        finally
        {
            stream?.Close();
        }
    }

    /// <summary>
    /// Returns the stream of the first entry whose final '/'-separated name segment equals fileName
    /// exactly, case-sensitively; entries without names are skipped and null means no match.
    /// </summary>
    private Stream FindStream(List<StreamDescriptor> entries, string fileName)
    {
        foreach (StreamDescriptor item in entries)
        {
            string name = item.Name;
            if (name == null)
            {
                continue;
            }
            string[] parts = name.Split('/');
            if (parts[parts.Length - 1].Equals(fileName))
            {
                return item.Stream;
            }
        }
        return null;
    }
}
/// <summary>
/// Holds the brush set, line style, shape and pixel size of one chart marker, and draws it centred
/// on a point; only the brush set is released on Dispose.
/// </summary>
internal sealed class MarkerSymbol : IStreamSession, IDisposable
{
    [TrackedAttribute]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ChartArea chartArea;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BrushSet brushSet;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ChartLineStyle lineStyle;

    /// <summary>
    /// Size in device pixels, not points; the setters convert from points at the canvas DPI.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int markerSize;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private MarkerShape shape;

    [TrackedAttribute]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private object owner;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool disposed;

    /// <summary>
    /// When this is None, GetWriter reports no shape regardless of the stored shape.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private FillStyle4 fillStyle = FillStyle4.Automatic;

    internal MarkerSymbol(ChartArea chartArea, object owner)
    {
        this.chartArea = chartArea;
        this.owner = owner;
        Initialize();
    }

    /// <summary>
    /// Builds the brush set and line style for marker use and sets a default size of 7 points;
    /// without a canvas 96 DPI is assumed, so 7 × 96 / 72 ≈ 9.33 goes to RoundToInt.
    /// </summary>
    private void Initialize()
    {
        brushSet = new BrushSet(chartArea, owner, CellKind4.Marker);
        lineStyle = new ChartLineStyle(chartArea, RenderContext2.Marker);
        Canvas canvas = chartArea.GetCanvas();
        float dpi;
        if (canvas == null)
        {
            dpi = 96f;
        }
        else
        {
            dpi = canvas.GetDpi();
        }
        markerSize = ExportHelper.RoundToInt(7f * dpi / 72f);
    }

    internal BrushSet GetCanvas()
    {
        return brushSet;
    }

    public CellFormat5 GetMode()
    {
        return brushSet;
    }

    internal ChartLineStyle GetPathWriter()
    {
        return lineStyle;
    }

    public CellBorder GetReader()
    {
        return lineStyle;
    }

    public int GetPosition()
    {
        return markerSize;
    }

    public void SetMode(int value)
    {
        markerSize = value;
    }

    /// <summary>
    /// The stored shape, except that a fill style of None hides it as MarkerShape.None.
    /// </summary>
    public MarkerShape GetWriter()
    {
        if (fillStyle == FillStyle4.None)
        {
            return MarkerShape.None;
        }
        return shape;
    }

    public void SetWriter(MarkerShape value)
    {
        shape = value;
    }

    internal bool HasShape()
    {
        if (GetWriter() == MarkerShape.None)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Two markers without shapes always match; when both have one, shape, brush set, line style
    /// and pixel size must all match.
    /// </summary>
    internal bool IsSameAs(MarkerSymbol other)
    {
        if (HasShape() != other.HasShape())
        {
            return false;
        }
        if (HasShape() && (GetWriter() != other.GetWriter() || !GetCanvas().Matches(other.GetCanvas()) || !GetPathWriter().Matches(other.GetPathWriter()) || GetWriter() != other.GetWriter() || GetPosition() != other.GetPosition()))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Only an automatic shape is replaced, so a shape already chosen stays as it is.
    /// </summary>
    internal void SetShapeIfAutomatic(MarkerShape value)
    {
        if (GetWriter() == MarkerShape.Automatic)
        {
            SetWriter(value);
        }
    }

    /// <summary>
    /// Converts points to pixels at the canvas DPI, and only while the shape is automatic; at 144
    /// DPI, 5 points gives 5 × 144 / 72 = 10 pixels.
    /// </summary>
    internal void SetSizeIfAutomatic(int points)
    {
        if (GetWriter() == MarkerShape.Automatic)
        {
            Canvas canvas = chartArea.GetCanvas();
            float dpi;
            if (canvas == null)
            {
                dpi = 96f;
            }
            else
            {
                dpi = canvas.GetDpi();
            }
            markerSize = ExportHelper.RoundToInt(points * dpi / 72f);
        }
    }

    /// <summary>
    /// Picture markers use the picture's own size; all other shapes are drawn at the stored pixel
    /// size through the three-argument overload.
    /// </summary>
    internal void Draw(float x, float y)
    {
        // Tests the stored shape directly, so the fill-style check in GetWriter does not apply
        // here; a hidden brush or missing picture or image draws nothing.
        if (shape == MarkerShape.Picture)
        {
            if (!GetCanvas().IsVisible() || GetCanvas().GetStyle().GetPicture() == null || GetCanvas().GetStyle().GetPicture().GetImage() == null)
            {
                return;
            }
            Size imageSize = GetCanvas().GetStyle().GetPictureFormat().GetSize();
            GraphicsPath graphicsPath = new GraphicsPath();
            // Centres the picture rectangle on the point; a 16 × 10 image at (50, 40) spans from
            // (42, 35) to (58, 45).
            x -= imageSize.Width / 2f;
            y -= imageSize.Height / 2f;
            graphicsPath.AddRectangle(new RectangleF(x, y, imageSize.Width, imageSize.Height));
            GetCanvas().Fill(graphicsPath);
            lineStyle.Draw(graphicsPath);
        }
        else
        {
            Draw(x, y, GetPosition());
        }
    }

    /// <summary>
    /// Draws the current shape centred on (x, y) with a box of about size pixels; shapes not listed
    /// in the switch draw nothing.
    /// </summary>
    internal void Draw(float x, float y, float size)
    {
        if (GetWriter() == MarkerShape.None)
        {
            return;
        }
        // Half the box edge, rounded; for size 10 it is 5, so square-based shapes span 10 × 10
        // from (x − 5, y − 5).
        int half = ExportHelper.RoundToInt(size / 2f);
        GraphicsPath graphicsPath = new GraphicsPath();
        RectangleF bounds = RectangleF.Empty;
        float inset = 0f;
        switch (GetWriter())
        {
        default:
            return;
        case MarkerShape.Diamond:
        {
            // Vertices go left, top, right and bottom of the centre, each half away.
            PointF[] diamond = new PointF[4];
            ExportHelper.ClearPoints(diamond);
            diamond[0].X = x - half;
            diamond[0].Y = y;
            diamond[1].X = x;
            diamond[1].Y = y - half;
            diamond[2].X = x + half;
            diamond[2].Y = y;
            diamond[3].X = x;
            diamond[3].Y = y + half;
            graphicsPath.AddPolygon(diamond);
            GetCanvas().Fill(graphicsPath);
            lineStyle.Draw(graphicsPath);
            break;
        }
        // Picture is drawn as a plain square here, for example when this overload is called
        // directly with a picture shape.
        case MarkerShape.Square:
        case MarkerShape.Picture:
            x -= half;
            y -= half;
            graphicsPath.AddRectangle(new RectangleF(x, y, 2 * half, 2 * half));
            GetCanvas().Fill(graphicsPath);
            lineStyle.Draw(graphicsPath);
            break;
        case MarkerShape.Triangle:
        {
            // Two base corners sit below the centre and the apex above it, since y grows downward
            // on the canvas.
            PointF[] triangle = new PointF[3];
            ExportHelper.ClearPoints(triangle);
            triangle[0].X = x - half;
            triangle[0].Y = y + half;
            triangle[1].X = x;
            triangle[1].Y = y - half;
            triangle[2].X = x + half;
            triangle[2].Y = y + half;
            graphicsPath.AddPolygon(triangle);
            GetCanvas().Fill(graphicsPath);
            lineStyle.Draw(graphicsPath);
            break;
        }
        // The square is filled as a rectangle, then the two diagonals are drawn; SquareStar adds a
        // vertical line through the middle.
        case MarkerShape.SquareX:
        case MarkerShape.SquareStar:
            x -= half;
            y -= half;
            bounds = new RectangleF(x, y, half * 2, half * 2);
            GetCanvas().Fill(bounds);
            // The lines are pulled inward so a thick pen stays inside the square: inset = width /
            // 2 × sin 45°, so a 2-pixel pen gives about 0.71 pixels per side.
            if (GetCanvas().GetFillMode() != 0 || lineStyle.GetWidth() > 1.0)
            {
                inset = (float)(lineStyle.GetWidth() / 2.0 * Math.Sin(Math.PI / 4.0));
                bounds.Inflate(-inset, -inset);
            }
            lineStyle.Draw(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);
            lineStyle.Draw(bounds.Left, bounds.Bottom, bounds.Right, bounds.Top);
            if (GetWriter() == MarkerShape.SquareStar)
            {
                lineStyle.Draw(bounds.Left + bounds.Width / 2f, bounds.Top, bounds.Left + bounds.Width / 2f, bounds.Bottom);
            }
            break;
        case MarkerShape.Circle:
            x -= half;
            y -= half;
            graphicsPath.AddEllipse(x, y, half * 2, half * 2);
            GetCanvas().Fill(graphicsPath);
            lineStyle.Draw(graphicsPath);
            break;
        // Same fill and inset as the crossed squares, but with vertical and horizontal lines
        // through the centre instead of diagonals.
        case MarkerShape.SquarePlus:
            x -= half;
            y -= half;
            bounds = new RectangleF(x, y, half * 2, half * 2);
            GetCanvas().Fill(bounds);
            if (GetCanvas().GetFillMode() != 0 || lineStyle.GetWidth() > 1.0)
            {
                inset = (float)(lineStyle.GetWidth() / 2.0 * Math.Sin(Math.PI / 4.0));
                bounds.Inflate(-inset, -inset);
            }
            lineStyle.Draw(bounds.Left + bounds.Width / 2f, bounds.Top, bounds.Left + bounds.Width / 2f, bounds.Bottom);
            lineStyle.Draw(bounds.Left, bounds.Top + bounds.Height / 2f, bounds.Right, bounds.Top + bounds.Height / 2f);
            break;
        // A flat bar half the size wide and a quarter high, starting at x rather than centred on
        // it; size 8 gives 4 × 2.
        case MarkerShape.Dot:
        {
            int dotWidth = ExportHelper.RoundToInt(size / 2f);
            int dotHeight = ExportHelper.RoundToInt(size / 4f);
            // Below 2 pixels the offset is rounded together with y; otherwise the rounded half
            // height is subtracted, so a height of 2 moves y up by (int)1.5 = 1.
            if (dotHeight < 2)
            {
                y = (int)(y - dotHeight / 2f + 0.5);
            }
            else
            {
                y -= (int)(dotHeight / 2f + 0.5);
            }
            GetCanvas().Fill(new RectangleF(x, y, dotWidth, dotHeight));
            lineStyle.Draw(new RectangleF(x, y, dotWidth, dotHeight));
            break;
        }
        // A bar the full size wide and a quarter high, centred on the point; size 8 at (20, 20)
        // spans from (16, 19) to (24, 21).
        case MarkerShape.Dash:
        {
            int dashWidth = ExportHelper.RoundToInt(size);
            int dashHeight = ExportHelper.RoundToInt(size / 4f);
            x -= dashWidth / 2f;
            y -= dashHeight / 2f;
            GetCanvas().Fill(new RectangleF(x, y, dashWidth, dashHeight));
            lineStyle.Draw(new RectangleF(x, y, dashWidth, dashHeight));
            break;
        }
        }
    }

    public void Dispose()
    {
        Dispose4(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The disposed flag makes repeated calls do nothing; the brush set is released only on the
    /// explicit path, where disposing is true.
    /// </summary>
    protected void Dispose4(bool disposing)
    {
        if (!disposed)
        {
            if (disposing && brushSet != null)
            {
                brushSet.Dispose();
            }
            disposed = true;
        }
    }
}
/// <summary>
/// Wraps an element set and converts it to and from an array of DocumentModel3 items; the wrapped
/// set is also returned as its identity.
/// </summary>
internal sealed class ArgumentList : SerializableBase
{
    private readonly ElementSet items;

    private ArgumentList(ElementSet items)
    {
        this.items = items;
    }

    /// <summary>
    /// The items are placed in a new DerSequence in the order given.
    /// </summary>
    public ArgumentList(params DocumentModel3[] items)
        : this(new DerSequence(items))
    {
    }

    /// <summary>
    /// An ArgumentList comes back as the same instance and an element set is wrapped; anything
    /// else, null included, throws ArgumentException naming the type.
    /// </summary>
    public static ArgumentList GetInstance(object obj)
    {
        if (obj is ArgumentList)
        {
            return (ArgumentList)obj;
        }
        if (obj is ElementSet)
        {
            return new ArgumentList((ElementSet)obj);
        }
        throw new ArgumentException(StringPool.Lookup(-188222250) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188235715));
    }

    /// <summary>
    /// Each element is converted through DocumentModel3.GetInstance, so the array follows the set's
    /// order and the set itself is not changed.
    /// </summary>
    public DocumentModel3[] ToArray()
    {
        DocumentModel3[] result = new DocumentModel3[items.Count()];
        for (int i = 0; i != result.Length; i++)
        {
            result[i] = DocumentModel3.GetInstance(items[i]);
        }
        return result;
    }

    public override Asn1Object GetIdentity()
    {
        return items;
    }
}
internal sealed class RecordBuilder
{
    /// <summary>
    /// Builds a small byte record for one cell or a range on a sheet: a single cell uses 9 bytes, a
    /// range 13. Both forms carry the sheet index at bytes 3–4, in the byte order of BitConverter.
    /// </summary>
    internal static byte[] BuildRecord(Workbook3 workbook, int index, CellRange6 range)
    {
        byte[] record = null;
        // The index passed in is translated against the workbook's current sheet index before it
        // is stored.
        int sheetIndex = workbook.GetWorksheets().GetIndex(workbook.GetSheetIndex(), index);
        // A range counts as a single cell only when its start and end match in both row and
        // column.
        if (range.StartRow == range.EndRow && range.StartColumn == range.EndColumn)
        {
            record = new byte[9];
            record[0] = 7;
            record[2] = 58;
            // Rows are cut to 16 bits and columns to 8, so row 70000 is stored as 4464 and column
            // 300 as 44.
            byte[] bytes = BitConverter.GetBytes((ushort)range.StartRow);
            Array.Copy(bytes, 0, record, 5, 2);
            record[7] = (byte)range.StartColumn;
        }
        else
        {
            // In the range form, bytes 5–6 hold the start row, 7–8 the end row, 9 the start column
            // and 11 the end column; the bytes in between stay zero.
            record = new byte[13];
            record[0] = 11;
            record[2] = 59;
            Array.Copy(BitConverter.GetBytes((ushort)range.StartRow), 0, record, 5, 2);
            Array.Copy(BitConverter.GetBytes((ushort)range.EndRow), 0, record, 7, 2);
            record[9] = (byte)range.StartColumn;
            record[11] = (byte)range.EndColumn;
        }
        Array.Copy(BitConverter.GetBytes((ushort)sheetIndex), 0, record, 3, 2);
        return record;
    }
}
internal sealed class Conversions
{
    /// <summary>
    /// Codes from 2 to 12 map to fixed values; any other code, including 0, 1 and negatives,
    /// returns the default given by the caller.
    /// </summary>
    internal static ColumnInfo ToColumnInfo(int code, ColumnInfo defaultValue)
    {
        return code switch
        {
            2 => ColumnInfo.Circle, 
            3 => ColumnInfo.DiagonalCrosshatch, 
            4 => ColumnInfo.Left, 
            5 => ColumnInfo.Automatic, 
            6 => ColumnInfo.Cross, 
            7 => ColumnInfo.DarkDownwardDiagonal, 
            8 => ColumnInfo.DarkHorizontal, 
            9 => ColumnInfo.Dot, 
            10 => ColumnInfo.DownwardDiagonal, 
            11 => ColumnInfo.Horizontal, 
            12 => ColumnInfo.HorizontalBrick, 
            _ => defaultValue, 
        };
    }

    /// <summary>
    /// Codes 3 and 4 give the same name; codes outside 2–12 give null.
    /// </summary>
    internal static string ToStyleName(int code)
    {
        return code switch
        {
            2 => StringPool.Lookup(-187813078), 
            3 => StringPool.Lookup(-187813060), 
            4 => StringPool.Lookup(-187813060), 
            5 => StringPool.Lookup(-187813120), 
            6 => StringPool.Lookup(-187813098), 
            7 => StringPool.Lookup(-187813096), 
            8 => StringPool.Lookup(-187791724), 
            9 => StringPool.Lookup(-188060684), 
            10 => StringPool.Lookup(-188060677), 
            11 => StringPool.Lookup(-187812954), 
            12 => StringPool.Lookup(-187812952), 
            _ => null, 
        };
    }

    /// <summary>
    /// Orders mixed cell values as numbers, plain text, booleans, error texts, dates, then null
    /// last; within a kind, numbers compare by value, false sorts before true, and text and dates
    /// use their own CompareTo. Kinds outside these type codes compare as equal.
    /// </summary>
    internal static int Compare(object left, object right)
    {
        if (left == null)
        {
            if (right == null)
            {
                return 0;
            }
            return 1;
        }
        if (right == null)
        {
            return -1;
        }
        // The type code of each operand decides the branch, so an int and a double both count as
        // numbers, while long or decimal values reach the final return 0.
        switch (Type.GetTypeCode(left.GetType()))
        {
        case TypeCode.Boolean:
        {
            switch (Type.GetTypeCode(right.GetType()))
            {
            case TypeCode.Boolean:
                if ((bool)left)
                {
                    if ((bool)right)
                    {
                        return 0;
                    }
                    return 1;
                }
                if ((bool)right)
                {
                    return -1;
                }
                return 0;
            case TypeCode.Int32:
            case TypeCode.Double:
                return 1;
            case TypeCode.DateTime:
                return -1;
            case TypeCode.String:
                if (ErrorValue.Parse((string)right) != null)
                {
                    return -1;
                }
                return 1;
            }
            break;
        }
        case TypeCode.DateTime:
            switch (Type.GetTypeCode(right.GetType()))
            {
            case TypeCode.DateTime:
                return ((DateTime)left).CompareTo((DateTime)right);
            case TypeCode.Boolean:
            case TypeCode.Int32:
            case TypeCode.Double:
            case TypeCode.String:
                return 1;
            }
            break;
        case TypeCode.String:
        {
            string leftText = (string)left;
            if (ErrorValue.Parse(leftText) != null)
            {
                switch (Type.GetTypeCode(right.GetType()))
                {
                case TypeCode.Boolean:
                case TypeCode.Int32:
                case TypeCode.Double:
                    return 1;
                case TypeCode.DateTime:
                    return -1;
                case TypeCode.String:
                {
                    string rightText = (string)right;
                    if (ErrorValue.Parse(rightText) != null)
                    {
                        return leftText.CompareTo(rightText);
                    }
                    // Two error texts compare by their text, and an error text sorts after
                    // plain text.
                    return 1;
                }
                }
            }
            else
            {
                switch (Type.GetTypeCode(right.GetType()))
                {
                case TypeCode.Boolean:
                case TypeCode.DateTime:
                    return -1;
                case TypeCode.Int32:
                case TypeCode.Double:
                    return 1;
                case TypeCode.String:
                {
                    string rightText = (string)right;
                    if (ErrorValue.Parse(rightText) != null)
                    {
                        return -1;
                    }
                    return leftText.CompareTo(rightText);
                }
                }
            }
            break;
        }
        case TypeCode.Int32:
        case TypeCode.Double:
            switch (Type.GetTypeCode(right.GetType()))
            {
            case TypeCode.Int32:
            case TypeCode.Double:
            {
                // Both values become doubles, so 1 and 1.0 compare equal.
                double leftValue = ((left is double) ? ((double)left) : ((int)left));
                double rightValue = ((right is double) ? ((double)right) : ((int)right));
                // double.Epsilon is the smallest positive double, so in practice only identical
                // values count as equal.
                if (Math.Abs(leftValue - rightValue) < double.Epsilon)
                {
                    return 0;
                }
                if (leftValue > rightValue)
                {
                    return 1;
                }
                return -1;
            }
            case TypeCode.Boolean:
            case TypeCode.DateTime:
            case TypeCode.String:
                return -1;
            }
            break;
        }
        return 0;
    }

    /// <summary>
    /// Maps each listed value to a code from 4096 to 4117, with 4116 not produced; OnCategoryAxis
    /// and unlisted values give 1.
    /// </summary>
    internal static int ToCode(ChartType3 type)
    {
        return type switch
        {
            ChartType3.OnCategoryAxisMidwayBetweenCategory => 4096, 
            ChartType3.MaximumValueOnValueAxis => 4097, 
            ChartType3.MinimumCategory => 4098, 
            ChartType3.MaximumCategory => 4099, 
            ChartType3.SetCrossingPointTo => 4100, 
            ChartType3.AutoZero => 4101, 
            ChartType3._1000000000 => 4102, 
            ChartType3._100000 => 4103, 
            ChartType3._10000 => 4104, 
            ChartType3._1000 => 4105, 
            ChartType3._100 => 4106, 
            ChartType3.TenThousand => 4107, 
            ChartType3._100Thousand => 4108, 
            ChartType3.Million => 4109, 
            ChartType3._100Million => 4110, 
            ChartType3.Thousand => 4111, 
            ChartType3.HTiledContents => 4112, 
            ChartType3._10Thousand => 4113, 
            ChartType3._100Thousand4 => 4114, 
            ChartType3.LockAspectRatio => 4115, 
            ChartType3.MinimumValueOnValueAxis => 4117, 
            ChartType3.OnCategoryAxis => 1, 
            _ => 1, 
        };
    }

    /// <summary>
    /// The reverse mapping reads 4116 as OnCategoryAxis, and any other unlisted code also gives
    /// OnCategoryAxis, so converting OnCategoryAxis to 1 and back returns OnCategoryAxis.
    /// </summary>
    internal static ChartType3 FromCode(ushort code)
    {
        return code switch
        {
            4096 => ChartType3.OnCategoryAxisMidwayBetweenCategory, 
            4097 => ChartType3.MaximumValueOnValueAxis, 
            4098 => ChartType3.MinimumCategory, 
            4099 => ChartType3.MaximumCategory, 
            4100 => ChartType3.SetCrossingPointTo, 
            4101 => ChartType3.AutoZero, 
            4102 => ChartType3._1000000000, 
            4103 => ChartType3._100000, 
            4104 => ChartType3._10000, 
            4105 => ChartType3._1000, 
            4106 => ChartType3._100, 
            4107 => ChartType3.TenThousand, 
            4108 => ChartType3._100Thousand, 
            4109 => ChartType3.Million, 
            4110 => ChartType3._100Million, 
            4111 => ChartType3.Thousand, 
            4112 => ChartType3.HTiledContents, 
            4113 => ChartType3._10Thousand, 
            4114 => ChartType3._100Thousand4, 
            4115 => ChartType3.LockAspectRatio, 
            4116 => ChartType3.OnCategoryAxis, 
            4117 => ChartType3.MinimumValueOnValueAxis, 
            _ => ChartType3.OnCategoryAxis, 
        };
    }
}
/// <summary>
/// Holds two arrays and three integers per instance, and keeps five shared static tables.
/// </summary>
internal sealed class LookupTable2
{
    internal static readonly short[] ShortTableA;

    internal static readonly short[] ShortTableB;

    internal static readonly LookupTable2 TableA;

    internal static readonly LookupTable2 TableB;

    internal static readonly LookupTable2 TableC;

    internal short[] shorts;

    internal int[] ints;

    internal int first;

    internal int second;

    internal int third;

    /// <summary>
    /// The arrays are stored by reference, so later changes to the caller's arrays show through the
    /// table.
    /// </summary>
    internal LookupTable2(short[] shorts, int[] ints, int first, int second, int third)
    {
        this.shorts = shorts;
        this.ints = ints;
        this.first = first;
        this.second = second;
        this.third = third;
    }
}
