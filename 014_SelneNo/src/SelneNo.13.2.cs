using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using SelneNo;
using SelneNo.Extensions;
using SelneNo.Shapes;
using SelneNo.ShapeSegments;
using Aspose.Rendering;

/// <summary>
/// Adds no members of its own; it only gives BlockBase a concrete sealed type that can be built
/// with no arguments.
/// </summary>
internal sealed class DefaultRecord : BlockBase
{
    public DefaultRecord()
    {
    }
}

/// <summary>
/// Wraps one BinaryReader and reads multibyte values stored most significant byte first;
/// BinaryReader reads little-endian, so each multibyte read turns the byte order around before
/// returning.
/// </summary>
internal sealed class BigEndianReader3
{
    private BinaryReader reader;

    public BigEndianReader3(Stream stream)
    {
        // The BinaryReader(Stream) constructor uses UTF-8, which governs ReadChars; nothing here
        // disposes the reader, so the stream's lifetime stays with the caller.
        reader = new BinaryReader(stream);
    }

    public Stream GetBaseStream()
    {
        return reader.BaseStream;
    }

    public int ReadBigInt32()
    {
        return BitUtilities.ReverseInt32Bytes(reader.ReadInt32());
    }

    [CLSCompliant(false)]
    public uint ReadBigUInt32()
    {
        return BitUtilities.ReverseUInt32Bytes(reader.ReadUInt32());
    }

    public short ReadBigInt16()
    {
        return BitUtilities.ReverseInt16Bytes(reader.ReadInt16());
    }

    [CLSCompliant(false)]
    public ushort ReadBigUInt16()
    {
        return BitUtilities.ReverseUInt16Bytes(reader.ReadUInt16());
    }

    public float ReadBigSingle()
    {
        // At end of stream ReadBytes can return fewer than 4 bytes, and BitConverter.ToSingle then
        // throws ArgumentException rather than the EndOfStreamException that ReadInt32 gives.
        byte[] bytes = ReadBytes(4);
        // Example: stored bytes 3F 80 00 00 become 00 00 80 3F, which BitConverter on a
        // little-endian host reads as 1.0f.
        Array.Reverse(bytes);
        return BitConverter.ToSingle(bytes, 0);
    }

    public bool ReadBool()
    {
        return reader.ReadBoolean();
    }

    public char ReadBigChar()
    {
        byte[] bytes = ReadBytes(2);
        // Stored bytes 00 41 become 41 00, which BitConverter reads as U+0041 on a little-endian
        // host.
        Array.Reverse(bytes);
        return BitConverter.ToChar(bytes, 0);
    }

    public char[] ReadChars(int count)
    {
        // Decodes with the reader's UTF-8 encoding, so count is a number of characters, and one
        // character may take several bytes; ReadAnsiChars instead maps one byte to one character.
        return reader.ReadChars(count);
    }

    public byte ReadUInt8()
    {
        return reader.ReadByte();
    }

    public byte[] ReadBytes(int count)
    {
        return reader.ReadBytes(count);
    }

    [CLSCompliant(false)]
    public sbyte ReadSByte()
    {
        return reader.ReadSByte();
    }

    public int ReadIntoBuffer(byte[] buffer, int offset, int count)
    {
        // Returns the number of bytes actually read, which may be below count and is 0 at end of
        // stream.
        return reader.Read(buffer, offset, count);
    }

    /// <summary>
    /// Widens each byte value 0–255 straight to the char with the same code, U+0000–U+00FF, with no
    /// code page; ReadByte throws EndOfStreamException if the stream ends first.
    /// </summary>
    public char[] ReadAnsiChars(int count)
    {
        char[] chars = new char[count];
        for (int i = 0; i < chars.Length; i++)
        {
            chars[i] = (char)reader.ReadByte();
        }
        return chars;
    }
}

/// <summary>
/// Converts the library's Color, Font, FillMode, GraphicsPath and Region values into the rendering
/// types ArgbColor, TextFont and GarmenixPath used for drawing.
/// </summary>
internal static class GdiConversions
{
    public static ArgbColor ToGdiColor(Color color)
    {
        return new ArgbColor(color.ToArgb());
    }

    /// <summary>
    /// An empty array gives an empty result; each colour keeps its packed ARGB integer.
    /// </summary>
    public static ArgbColor[] ToGdiColors(Color[] colors)
    {
        int count = colors.Length;
        ArgbColor[] result = new ArgbColor[count];
        for (int i = 0; i < count; i++)
        {
            result[i] = new ArgbColor(colors[i].ToArgb());
        }
        return result;
    }

    public static TextFont ToGdiFont(Font font)
    {
        // The style is cast by number, so each style flag maps to the System.Drawing.FontStyle
        // flag with the same value.
        return FontFactory2.GetInstance().CreateFont(font.Name, font.Size, (System.Drawing.FontStyle)font.Style);
    }

    public static System.Drawing.Drawing2D.FillMode ToGdiFillMode(FillMode fillMode)
    {
        // The cast keeps the numeric value, so each member maps to the System.Drawing member with
        // the same number.
        return (System.Drawing.Drawing2D.FillMode)fillMode;
    }

    /// <summary>
    /// A null input gives null. Every shape with segments becomes its own child figure of one path,
    /// so the source's grouping of shapes into figures is not kept, and shapes of none of the
    /// listed types are dropped. The first matching type test wins, so if one of these shape types
    /// derives from another, reordering the tests changes which converter runs.
    /// </summary>
    public static GarmenixPath ToGarmenixPath(GraphicsPath graphicsPath)
    {
        GarmenixPath path = null;
        if (graphicsPath != null)
        {
            path = new GarmenixPath();
            // If any conversion throws, the partly built path is disposed and the exception is
            // rethrown with its original stack trace.
            try
            {
                // The fill mode is set on the new path before any figure is added.
                path.SetFillMode(ToGdiFillMode(graphicsPath.FillMode));
                foreach (Figure figure in graphicsPath.Figures)
                {
                    foreach (Shape shape in figure.Shapes)
                    {
                        if (!shape.HasSegments)
                        {
                            continue;
                        }

                        GarmenixPathFigure pathFigure = null;
                        if (shape is CurveShape)
                        {
                            pathFigure = CurveToFigure((CurveShape)shape);
                        }
                        else if (shape is BezierShape)
                        {
                            pathFigure = BezierToFigure((BezierShape)shape);
                        }
                        else if (shape is PolygonShape)
                        {
                            pathFigure = PolygonToFigure((PolygonShape)shape);
                        }
                        else if (shape is TextShape)
                        {
                            pathFigure = TextToFigure((TextShape)shape);
                        }
                        else if (shape is ArcShape)
                        {
                            pathFigure = ArcToFigure((ArcShape)shape);
                        }
                        else if (shape is PieShape)
                        {
                            pathFigure = PieShapeToFigure((PieShape)shape);
                        }
                        else if (shape is EllipseShape)
                        {
                            pathFigure = EllipseToFigure((EllipseShape)shape);
                        }
                        else if (shape is RectangleShape)
                        {
                            pathFigure = RectangleToFigure((RectangleShape)shape);
                        }

                        // pathFigure is still null when no type test matched, and such a shape
                        // adds nothing.
                        if (pathFigure != null)
                        {
                            path.AddChild(pathFigure);
                        }
                    }
                }
            }
            catch
            {
                path.Dispose();
                throw;
            }
        }
        return path;
    }

    private static GarmenixPathFigure RectangleToFigure(RectangleShape shape)
    {
        return GarmenixPathFigure.CreateFromRectangle(GraphicsConversions.ToDrawing(shape.Bounds));
    }

    private static GarmenixPathFigure EllipseToFigure(EllipseShape shape)
    {
        GarmenixPathFigure figure = new GarmenixPathFigure();
        EllipticalArc arc = new EllipticalArc(GraphicsConversions.ToDrawing(shape.Bounds));
        figure.AddGeometry(arc);
        return figure;
    }

    private static GarmenixPathFigure PieShapeToFigure(PieShape shape)
    {
        return PieToFigure(shape.Bounds, shape.StartAngle, shape.SweepAngle);
    }

    private static GarmenixPathFigure ArcToFigure(ArcShape shape)
    {
        GarmenixPathFigure figure = new GarmenixPathFigure();
        EllipticalArc arc = new EllipticalArc(GraphicsConversions.ToDrawing(shape.Bounds), shape.StartAngle, shape.SweepAngle);
        figure.AddGeometry(arc);
        // IsClosed is passed through, so an open arc stays an open figure.
        figure.SetClosed(shape.IsClosed);
        return figure;
    }

    private static GarmenixPathFigure TextToFigure(TextShape shape)
    {
        // Both colour arguments are fixed black whatever the shape's settings; the layout size is
        // the shape's rectangle width and height narrowed from double to float, and the text is
        // placed at LeftTop.
        GarmenixGlyphs glyphs = new GarmenixGlyphs(
            ToGdiFont(shape.Font),
            new ArgbColor(0, 0, 0),
            new ArgbColor(0, 0, 0),
            GraphicsConversions.ToDrawing(shape.LeftTop),
            shape.Text,
            GraphicsConversions.ToDrawing(new SizeF((float)shape.RectangleWidth, (float)shape.RectangleHeight)),
            0f);
        GarmenixPathFigure figure = new GarmenixPathFigure();
        figure.AddChild(glyphs);
        return figure;
    }

    private static GarmenixPathFigure PolygonToFigure(PolygonShape shape)
    {
        return GarmenixPathFigure.CreateFromPoints(PointExtensions.ToGdiPoints(shape.Points), shape.IsClosed);
    }

    /// <summary>
    /// Segments are visited in order: a BezierSegment becomes a BezierNode from its four points,
    /// and any other segment becomes a straight line between its start and end points.
    /// </summary>
    private static GarmenixPathFigure BezierToFigure(BezierShape shape)
    {
        GarmenixPathFigure figure = new GarmenixPathFigure();
        foreach (ShapeSegment segment in shape.Segments)
        {
            BezierSegment bezier = segment as BezierSegment;
            if (bezier != null)
            {
                figure.AddChild(new BezierNode(
                    PointExtensions.ToGdiPoint(bezier.StartPoint),
                    PointExtensions.ToGdiPoint(bezier.FirstControlPoint),
                    PointExtensions.ToGdiPoint(bezier.SecondControlPoint),
                    PointExtensions.ToGdiPoint(bezier.EndPoint)));
            }
            else
            {
                figure.AddLine(PointExtensions.ToGdiPoint(segment.StartPoint), PointExtensions.ToGdiPoint(segment.EndPoint));
            }
        }
        return figure;
    }

    private static GarmenixPathFigure CurveToFigure(CurveShape shape)
    {
        GarmenixPathFigure figure = GarmenixPathFigure.CreateBezier(PointExtensions.ToGdiPoints(shape.Points));
        figure.SetClosed(shape.IsClosed);
        return figure;
    }

    /// <summary>
    /// Adds the arc, then a line from the bounds' centre to the arc's first point, then closes the
    /// figure. Example: bounds (0, 0, 100, 50) give centre (50, 25).
    /// </summary>
    public static GarmenixPathFigure PieToFigure(RectangleF bounds, double startAngle, double sweepAngle)
    {
        System.Drawing.RectangleF rectangle = GraphicsConversions.ToDrawing(bounds);
        GarmenixPathFigure figure = new GarmenixPathFigure();
        float centerX = rectangle.X + rectangle.Width / 2f;
        float centerY = rectangle.Y + rectangle.Height / 2f;
        figure.AddGeometry(new EllipticalArc(rectangle, startAngle, sweepAngle));

        PointF arcStart;
        // If the arc added no child, the line ends at PointF.Empty, that is (0, 0).
        if (figure.ChildCount() <= 0)
        {
            arcStart = PointF.Empty;
        }
        else
        {
            // The first child is cast to BezierNode, so any other child type there throws
            // InvalidCastException.
            BezierSegment3 curve = ((BezierNode)figure[0]).GetCurve();
            // The start point is turned back into a PointF here and then into a System.Drawing
            // point again on the AddLine call.
            arcStart = GraphicsConversions.ToAspose(curve.GetStart());
        }

        figure.AddLine(GraphicsConversions.ToDrawing(new PointF(centerX, centerY)), GraphicsConversions.ToDrawing(arcStart));
        figure.SetClosed(true);
        return figure;
    }

    /// <summary>
    /// A null region gives null. Only a first action of type CreateFromPath or CreateFromRectangle
    /// seeds the path; otherwise the path starts empty, and since the loop starts at 1 that first
    /// action is never replayed. Example: [CreateFromRectangle r, UnionRegion s, MakeInfinite]
    /// gives r's rectangle, then s appended as a second figure, then null.
    /// </summary>
    public static GarmenixPath RegionToPath(Region region, bool throwOnUnsupported)
    {
        GarmenixPath path = null;
        if (region != null)
        {
            RegionAction[] actions = region.GetActions();
            if (actions.Length != 0)
            {
                if (actions[0].GetActionType() == RegionActionType.CreateFromPath)
                {
                    // If the cast path is null, ToGarmenixPath returns null and the empty-path
                    // fallback below takes over.
                    path = ToGarmenixPath((GraphicsPath)actions[0].GetShape());
                }
                else if (actions[0].GetActionType() == RegionActionType.CreateFromRectangle)
                {
                    path = GarmenixPath.FromRectangle(GraphicsConversions.ToDrawing((RectangleF)actions[0].GetShape()));
                }
            }

            if (path == null)
            {
                path = new GarmenixPath();
            }

            for (int i = 1; i < actions.Length; i++)
            {
                // Each action gets the path returned by the previous one, so an action that
                // replaces the path or sets it to null affects all the actions after it.
                path = ApplyRegionAction(actions[i], path, throwOnUnsupported);
            }
        }
        return path;
    }

    /// <summary>
    /// Returns the path to use from now on. That is either the same object changed in place, a new
    /// path, or null, which stands for an infinite region.
    /// </summary>
    public static GarmenixPath ApplyRegionAction(RegionAction action, GarmenixPath path, bool throwOnUnsupported)
    {
        string unsupportedAction = null;
        switch (action.GetActionType())
        {
            // Boolean operations other than union are not computed; the path comes back unchanged
            // and only the action's name is kept for the check after the switch.
            case RegionActionType.ComplementPath:
            case RegionActionType.ComplementRegion:
            case RegionActionType.ComplementVsOtherRegion:
            case RegionActionType.ExcludeOtherRegion:
            case RegionActionType.ExcludePath:
            case RegionActionType.ExcludeRegion:
            case RegionActionType.IntersectPath:
            case RegionActionType.IntersectRegion:
            case RegionActionType.IntersectVsOtherRegion:
            case RegionActionType.XorPath:
            case RegionActionType.XorRegion:
            case RegionActionType.XorVsOtherRegion:
                unsupportedAction = action.GetActionType().ToString();
                break;
            case RegionActionType.MakeEmpty:
                path = new GarmenixPath();
                break;
            case RegionActionType.MakeInfinite:
                // Null stands for the infinite region. Later transform and union actions skip a
                // null path, so it stays infinite until a MakeEmpty or Create action replaces it.
                path = null;
                break;
            case RegionActionType.TransformRegion:
                {
                    Matrix matrix = (Matrix)action.GetShape();
                    if (path != null)
                    {
                        // The matrix is converted to the drawing form and applied to the path in
                        // place.
                        path.Transform(DrawingTypeConverter.FromImagingMatrix(matrix));
                    }
                    break;
                }
            case RegionActionType.UnionPath:
                {
                    GraphicsPath graphicsPath = (GraphicsPath)action.GetShape();
                    if (path != null)
                    {
                        // Union is done by appending the other path's figures, with no geometric
                        // merge; overlapping areas stay as separate figures.
                        AppendFigures(path, ToGarmenixPath(graphicsPath));
                    }
                    break;
                }
            case RegionActionType.UnionRegion:
                {
                    RectangleF rectangle = (RectangleF)action.GetShape();
                    if (path != null)
                    {
                        path.AddChild(GarmenixPathFigure.CreateFromRectangle(RectangleExtensions.ToGdiRectangle(rectangle)));
                    }
                    break;
                }
            case RegionActionType.UnionVsOtherRegion:
                {
                    // The other region is converted with throwOnUnsupported false, so unsupported
                    // actions inside it are ignored even when the caller asked for an exception;
                    // it is converted even when path is null.
                    GarmenixPath otherPath = RegionToPath((Region)action.GetShape(), false);
                    if (path != null)
                    {
                        AppendFigures(path, otherPath);
                    }
                    break;
                }
            case RegionActionType.CreateFromPath:
                // A Create action in the middle of the list discards whatever path was built
                // before it.
                path = ToGarmenixPath((GraphicsPath)action.GetShape());
                break;
            case RegionActionType.CreateFromRectangle:
                path = GarmenixPath.FromRectangle(GraphicsConversions.ToDrawing((RectangleF)action.GetShape()));
                break;
        }

        // The exception is raised only after the switch, with the action name between two
        // string-table texts; without the flag the unchanged path is returned.
        if (unsupportedAction != null && throwOnUnsupported)
        {
            throw new NotSupportedException(StringTable.GetString(1523012183) + unsupportedAction + StringTable.GetString(1523012184));
        }
        return path;
    }

    /// <summary>
    /// The child count is read once, and source's children are added to target in index order;
    /// source itself is not changed here.
    /// </summary>
    private static void AppendFigures(GarmenixPath target, GarmenixPath source)
    {
        int count = source.ChildCount();
        for (int i = 0; i < count; i++)
        {
            target.AddChild(source[i]);
        }
    }
}

/// <summary>
/// Holds no members; its only trait is the Label attribute.
/// </summary>
[Label]
internal sealed class ReservedMarker5
{
    public ReservedMarker5()
    {
    }
}

internal sealed class DarkerColorBlender : AlphaBlender
{
    public DarkerColorBlender()
        : base(BlendMode.DarkerColor)
    {
    }

    public override byte BlendChannel(byte source, byte backdrop, byte blended, byte sourceAlpha, byte backdropAlpha)
    {
        // Passes the channel values to ComposeAlpha with blended moved to the last argument.
        return ComposeAlpha(source, backdrop, sourceAlpha, backdropAlpha, blended);
    }

    /// <summary>
    /// Chooses by luminance. If the backdrop is strictly darker than the source, the base blend
    /// runs; otherwise the source pixel is returned as it is, and opacity is ignored. Example:
    /// source 0.8 and backdrop 0.3 use the base blend; source 0.2 and backdrop 0.6, or equal
    /// values, return the source.
    /// </summary>
    public override int BlendPixel(int source, int backdrop, byte opacity)
    {
        float sourceLuminance = ColorMath2.GetLuminance(source);
        if (ColorMath2.GetLuminance(backdrop) < sourceLuminance)
        {
            return base.BlendPixel(source, backdrop, opacity);
        }
        return source;
    }
}

/// <summary>
/// Holds three flags, all false by default. EncodeName and EncodeValue apply the subclass's
/// ApplyEncoding only when their flag is set. Equality and hashing use the runtime type and the
/// three flags only.
/// </summary>
internal abstract class EncodingOptionsBase
{
    private bool escapeNames;
    private bool escapeValues;
    private bool quoteWhenNeeded;

    /// <summary>
    /// The subclass's transformation; every Encode method that decides to encode calls this.
    /// </summary>
    protected abstract string ApplyEncoding(string value);

    protected EncodingOptionsBase()
    {
    }

    public bool GetEscapeNames()
    {
        return escapeNames;
    }

    public void SetEscapeNames(bool value)
    {
        escapeNames = value;
    }

    public bool GetEscapeValues()
    {
        return escapeValues;
    }

    public void SetEscapeValues(bool value)
    {
        escapeValues = value;
    }

    public bool GetQuoteWhenNeeded()
    {
        return quoteWhenNeeded;
    }

    public void SetQuoteWhenNeeded(bool value)
    {
        quoteWhenNeeded = value;
    }

    /// <summary>
    /// quoted false always encodes; quoted true encodes only when QuoteWhenNeeded is set and
    /// otherwise returns the value untouched.
    /// </summary>
    public virtual string EncodeQuoted(string value, bool quoted)
    {
        if (quoted && !GetQuoteWhenNeeded())
        {
            return value;
        }
        return ApplyEncoding(value);
    }

    public virtual string EncodeValue(string value)
    {
        if (!GetEscapeValues())
        {
            return value;
        }
        return ApplyEncoding(value);
    }

    public virtual string EncodeName(string name)
    {
        if (!GetEscapeNames())
        {
            return name;
        }
        return ApplyEncoding(name);
    }

    public override int GetHashCode()
    {
        // Folds the type hash and the three flags with multiplier 397, the same fields Equals
        // compares; Boolean hashes are 1 for true and 0 for false.
        return ((GetType().GetHashCode() * 397 ^ GetEscapeNames().GetHashCode()) * 397 ^ GetEscapeValues().GetHashCode()) * 397 ^ GetQuoteWhenNeeded().GetHashCode();
    }

    public override bool Equals(object obj)
    {
        // An object that is not an EncodingOptionsBase becomes null through as, so the result is
        // false.
        return IsEquivalentTo(obj as EncodingOptionsBase);
    }

    protected bool IsEquivalentTo(EncodingOptionsBase other)
    {
        if (other == null)
        {
            return false;
        }
        // Runtime types must match exactly, so two different subclasses with the same flags are
        // not equal.
        return GetType() == other.GetType()
            && GetEscapeNames() == other.GetEscapeNames()
            && GetEscapeValues() == other.GetEscapeValues()
            && GetQuoteWhenNeeded() == other.GetQuoteWhenNeeded();
    }
}

/// <summary>
/// A directory of encoding subtables keyed by a string built from platform id and encoding id. It
/// can parse subtables from the font data or, once marked stream-backed, serialize its entries
/// back. RemoveEntry sets that mark, so later reads rebuild the bytes from the dictionary.
/// </summary>
internal sealed class BlockDirectory : DataBlock4
{
    /// <summary>
    /// Cache for GetPrimaryBlock; it stays set until RemoveEntry removes entries with the same ids.
    /// </summary>
    private PlatformEncodingRecord primaryBlock;
    /// <summary>
    /// Format string from the string table; GetKey fills it with the two ids.
    /// </summary>
    private string keyFormat = StringTable.GetString(1522869986);
    /// <summary>
    /// One list per key, so entries with the same platform and encoding ids but different formats
    /// share one key.
    /// </summary>
    private Dictionary<string, List<EntryRecord>> entries = new Dictionary<string, List<EntryRecord>>();

    /// <summary>
    /// Registers the pairs (0,3), (1,0) and (3,1) with format 4, the same three pairs that
    /// ForEachDefaultBlock picks out.
    /// </summary>
    internal BlockDirectory(FontFile fontFile, TrueTypeFont font)
        : base(fontFile, font)
    {
        AddEntry(0, 3, 4);
        AddEntry(1, 0, 4);
        AddEntry(3, 1, 4);
    }

    internal BlockDirectory(LayoutContext context, uint checksum, uint offset, uint length)
        : base(context, checksum, offset, length)
    {
    }

    /// <summary>
    /// The new EntryRecord gets a fresh CmapSubtable as its block whatever the format; a repeated
    /// key adds another entry to that key's list.
    /// </summary>
    internal void AddEntry(int platformId, int encodingId, int format)
    {
        EntryRecord entry = new EntryRecord((ushort)platformId, (ushort)encodingId, format, this);
        string key = GetKey((ushort)platformId, (ushort)encodingId);
        if (!entries.ContainsKey(key))
        {
            entries[key] = new List<EntryRecord>();
        }
        entries[key].Add(entry);
    }

    public static string GetTypeTag()
    {
        return StringTable.GetString(1523050791);
    }

    /// <summary>
    /// Load runs first; an unknown key gives an empty array rather than null.
    /// </summary>
    public PlatformEncodingRecord[] GetBlocksByKey(ushort platformId, ushort encodingId)
    {
        Load();
        string key = GetKey(platformId, encodingId);
        if (!entries.ContainsKey(key))
        {
            return new PlatformEncodingRecord[0];
        }

        List<PlatformEncodingRecord> blocks = new List<PlatformEncodingRecord>();
        foreach (EntryRecord entry in entries[key].ToArray())
        {
            blocks.Add(entry.block);
        }
        return blocks.ToArray();
    }

    /// <summary>
    /// Candidates by rank: platform 3 with encoding 0 or 10 goes to the front and stops the search;
    /// platform 0 with encoding 4 goes to the front and the search continues; other platform 0
    /// entries, platform 2, and platform 3 with encoding 1 or 4 are appended; anything else is
    /// ignored. Example: (0,4) then (3,10) gives (3,10). Without a stopping entry, ties follow the
    /// dictionary's enumeration order. The result is cached, and it is null when there is no
    /// candidate.
    /// </summary>
    public PlatformEncodingRecord GetPrimaryBlock()
    {
        Load();
        if (primaryBlock != null)
        {
            return primaryBlock;
        }

        List<PlatformEncodingRecord> candidates = new List<PlatformEncodingRecord>();
        bool found = false;
        foreach (string key in entries.Keys)
        {
            foreach (EntryRecord entry in entries[key])
            {
                PlatformEncodingRecord record = entry.block;
                switch (record.GetPlatformId())
                {
                    case 0:
                        if (record.GetEncodingId() == 4)
                        {
                            candidates.Insert(0, record);
                        }
                        else
                        {
                            candidates.Add(record);
                        }
                        break;
                    case 2:
                        candidates.Add(record);
                        break;
                    case 3:
                        {
                            ushort encodingId = record.GetEncodingId();
                            if (encodingId == 0 || encodingId == 10)
                            {
                                candidates.Insert(0, record);
                                found = true;
                            }
                            else if (encodingId == 1 || encodingId == 4)
                            {
                                candidates.Add(record);
                            }
                            break;
                        }
                }

                if (found)
                {
                    break;
                }
            }

            if (found)
            {
                break;
            }
        }

        if (candidates.Count > 0)
        {
            primaryBlock = candidates[0];
        }
        return primaryBlock;
    }

    /// <summary>
    /// OffsetRange carries the two bounds into the delegate; only the three default id pairs
    /// receive them.
    /// </summary>
    internal void ApplyOffsetToBlocks(uint start, uint end)
    {
        OffsetRange range = new OffsetRange();
        range.Start = start;
        range.End = end;
        ForEachDefaultBlock(new BlockAction(range.ApplyRange));
    }

    internal void ApplyValueToBlocks(uint value)
    {
        // Unlike ApplyOffsetToBlocks, this reaches every block of every key.
        ForEachBlock(record => record.ApplyIndex(value));
    }

    /// <summary>
    /// Stream-backed data is not parsed, since the dictionary then holds the state.
    /// </summary>
    internal override void ReadBody(BigEndianReader5 reader)
    {
        base.ReadBody(reader);
        if (IsStreamBacked())
        {
            return;
        }

        reader.Seek(GetDataStart());
        // The first 16-bit field of the header is read and discarded; the second is the record
        // count.
        reader.ReadUInt16();
        ushort count = reader.ReadUInt16();
        for (int i = 0; i < count; i++)
        {
            ushort platformId = reader.ReadUInt16();
            ushort encodingId = reader.ReadUInt16();
            // Offsets are relative to GetDataStart; each directory record is 8 bytes, two ids and
            // a 32-bit offset.
            uint subtableOffset = reader.ReadUInt32();
            // Saved so that after reading the subtable the loop can return to the next 8-byte
            // record.
            long position = reader.GetPosition();
            reader.Seek(GetDataStart() + subtableOffset);
            ushort format = reader.ReadUInt16();
            // For formats above 6, a further 16-bit field follows the format and is skipped before
            // Visit reads the body.
            if (format > 6)
            {
                reader.ReadUInt16();
            }

            PlatformEncodingRecord record = null;
            // Only formats 0, 2, 4, 6, 8, 10 and 12 give a record; any other format leaves record
            // null and that subtable is dropped.
            switch (format)
            {
                case 0:
                    record = new TableTransferFunction(platformId, encodingId, this);
                    break;
                case 2:
                    record = new DoubleByteCharMap(platformId, encodingId, this);
                    break;
                case 4:
                    record = new CmapSubtable(platformId, encodingId, this);
                    break;
                case 6:
                    record = new CmapSegmentTable(platformId, encodingId, this);
                    break;
                case 8:
                    record = new RangeMapDecoder(platformId, encodingId, this);
                    break;
                case 10:
                    record = new RangeLookupTable(platformId, encodingId, this);
                    break;
                case 12:
                    record = new SegmentedCoverageTable(platformId, encodingId, this);
                    break;
            }

            if (record != null)
            {
                record.Visit(reader);
                // The EntryRecord constructor makes a placeholder CmapSubtable, which the next
                // line replaces with the parsed record.
                EntryRecord entry = new EntryRecord(platformId, encodingId, format, this);
                entry.block = record;
                string key = GetKey(platformId, encodingId);
                if (!entries.ContainsKey(key))
                {
                    entries[key] = new List<EntryRecord>();
                }
                entries[key].Add(entry);
            }

            reader.Seek(position);
        }
    }

    /// <summary>
    /// When stream-backed, writes a 4-byte header (0 and the count), 8-byte directory records, and
    /// then all payloads back to back; otherwise the base class supplies the bytes.
    /// </summary>
    internal override void ReadDecompressedData(out byte[] data, out uint size, out uint checksum)
    {
        if (IsStreamBacked())
        {
            using (MemoryStream stream = new MemoryStream())
            using (ByteSink sink = new ByteSink(stream, true))
            {
                List<EntryRecord> ordered = new List<EntryRecord>();
                // Sorting by key gives a stable record order. Only the keys are sorted; every
                // entry of a key is written, in insertion order.
                SortedList<string, EntryRecord> sorted = new SortedList<string, EntryRecord>();
                foreach (string key in entries.Keys)
                {
                    // Values are null placeholders; the SortedList is used only for ordering keys
                    // by Comparer<string>.Default, which compares culture-sensitively.
                    sorted.Add(key, null);
                }

                foreach (string key in sorted.Keys)
                {
                    ordered.AddRange(entries[key]);
                }

                EntryRecord[] records = ordered.ToArray();
                sink.WriteUInt16(0);
                sink.WriteUInt16((ushort)records.Length);

                int payloadOffset = 0;
                for (int i = 0; i < records.Length; i++)
                {
                    // SerializePayload must run before payloadSize is read below, so each offset
                    // is known when its record is written.
                    records[i].SerializePayload();
                    sink.WriteUInt16(records[i].GetMajor());
                    sink.WriteUInt16(records[i].GetMinor());
                    // 4 counts the two header fields and 8 each record's two ids and offset.
                    // Example: two records with payloads of 20 and 30 bytes get offsets 20 and 40.
                    sink.WriteOffset((uint)(4 + records.Length * 8 + payloadOffset));
                    payloadOffset += (int)records[i].payloadSize;
                }

                for (int i = 0; i < records.Length; i++)
                {
                    sink.WriteBytes(records[i].payload);
                }

                // PadAndFinish fills the three out values from the written stream.
                PadAndFinish(sink, stream, out data, out size, out checksum);
                return;
            }
        }

        base.ReadDecompressedData(out data, out size, out checksum);
    }

    private string GetKey(ushort platformId, ushort encodingId)
    {
        return string.Format(keyFormat, platformId, encodingId);
    }

    /// <summary>
    /// Removes every entry under the key, whatever its format. A missing key returns false and
    /// leaves the stream-backed flag as it was.
    /// </summary>
    internal bool RemoveEntry(ushort platformId, ushort encodingId)
    {
        Load();
        string key = GetKey(platformId, encodingId);
        if (!entries.ContainsKey(key))
        {
            return false;
        }

        entries.Remove(key);
        if (primaryBlock != null && primaryBlock.GetPlatformId() == platformId && primaryBlock.GetEncodingId() == encodingId)
        {
            primaryBlock = null;
        }
        // From here on ReadBody skips parsing and ReadDecompressedData rebuilds the bytes from the
        // dictionary.
        SetStreamBacked(true);
        return true;
    }

    /// <summary>
    /// Returns the live EntryRecord objects typed as EntryKey, grouped by key in dictionary order.
    /// </summary>
    public EntryKey[] GetAllEntries()
    {
        Load();
        List<EntryKey> result = new List<EntryKey>();
        foreach (string key in entries.Keys)
        {
            foreach (EntryRecord entry in entries[key])
            {
                result.Add(entry);
            }
        }
        return result.ToArray();
    }

    private void ForEachDefaultBlock(BlockAction action)
    {
        foreach (string key in entries.Keys)
        {
            foreach (EntryRecord entry in entries[key])
            {
                // GetMajor and GetMinor hold the platform id and encoding id, so these are the
                // pairs (0,3), (1,0) and (3,1).
                if ((entry.GetMajor() == 0 && entry.GetMinor() == 3)
                    || (entry.GetMajor() == 1 && entry.GetMinor() == 0)
                    || (entry.GetMajor() == 3 && entry.GetMinor() == 1))
                {
                    action(entry.block);
                }
            }
        }
    }

    private void ForEachBlock(BlockAction action)
    {
        foreach (string key in entries.Keys)
        {
            foreach (EntryRecord entry in entries[key])
            {
                action(entry.block);
            }
        }
    }

    private sealed class OffsetRange
    {
        public uint Start;
        public uint End;

        internal void ApplyRange(PlatformEncodingRecord record)
        {
            record.ApplyPair(Start, End);
        }
    }

    internal sealed class EntryRecord : EntryKey
    {
        /// <summary>
        /// payload and payloadSize stay unset until SerializePayload runs.
        /// </summary>
        public byte[] payload;
        public uint payloadSize;
        public PlatformEncodingRecord block;

        public EntryRecord(ushort platformId, ushort encodingId, int format, BlockDirectory owner)
            : base(platformId, encodingId, (ushort)format)
        {
            // Every entry starts with a CmapSubtable whatever its format; ReadBody and SetBlock
            // replace it.
            block = new CmapSubtable(platformId, encodingId, owner);
        }

        public void SerializePayload()
        {
            // Only CmapSubtable blocks get this entry's descriptor applied before their raw bytes
            // are taken.
            if (block is CmapSubtable)
            {
                block.ApplyDescriptor(this);
            }
            block.GetRawData(out payload, out payloadSize);
        }

        public void SetBlock(PlatformEncodingRecord record)
        {
            block = record;
        }
    }

    /// <summary>
    /// The three values are the platform id, the encoding id and the format, in the order
    /// EntryRecord passes them.
    /// </summary>
    public abstract class EntryKey
    {
        private ushort major;
        private ushort minor;
        private ushort kind;

        internal EntryKey(ushort major, ushort minor, ushort kind)
        {
            this.major = major;
            this.minor = minor;
            this.kind = kind;
        }

        public ushort GetMajor()
        {
            return major;
        }

        public ushort GetMinor()
        {
            return minor;
        }

        public ushort GetKind()
        {
            return kind;
        }
    }

    private delegate void BlockAction(PlatformEncodingRecord record);
}

/// <summary>
/// Keeps the block's raw bytes and builds a decoded CacheEntryMap from them on the first request.
/// </summary>
internal sealed class LazyDataBlock : DataBlock4
{
    internal byte[] data;
    /// <summary>
    /// Volatile, so a thread that sees true also sees the decodedBuffer assigned before the write.
    /// </summary>
    private volatile bool isDecoded;
    private object syncRoot = new object();
    /// <summary>
    /// An empty map until EnsureDecoded replaces it.
    /// </summary>
    private CacheEntryMap decodedBuffer = new CacheEntryMap();

    internal LazyDataBlock(FontFile fontFile, TrueTypeFont font)
        : base(fontFile, font)
    {
    }

    internal LazyDataBlock(LayoutContext context, uint checksum, uint offset, uint length)
        : base(context, checksum, offset, length)
    {
    }

    public static string GetTypeTag()
    {
        return StringTable.GetString(1523050975);
    }

    internal byte[] GetData()
    {
        Load();
        return data;
    }

    public byte[] ReadData()
    {
        Load();
        return data;
    }

    internal CacheEntryMap GetDecodedBuffer()
    {
        EnsureDecoded();
        return decodedBuffer;
    }

    internal override void ReadBody(BigEndianReader5 reader)
    {
        base.ReadBody(reader);
        reader.Seek(GetDataStart());
        // The whole block body is held in memory; the length is narrowed from uint to int.
        data = reader.ReadBytes((int)GetDataLength());
    }

    internal override void ReadDecompressedData(out byte[] buffer, out uint size, out uint checksum)
    {
        if (IsStreamBacked())
        {
            using (MemoryStream stream = new MemoryStream())
            using (ByteSink sink = new ByteSink(stream, true))
            {
                // A null data array writes nothing before padding.
                if (data != null)
                {
                    sink.WriteBytes(data);
                }
                PadAndFinish(sink, stream, out buffer, out size, out checksum);
                return;
            }
        }

        base.ReadDecompressedData(out buffer, out size, out checksum);
    }

    /// <summary>
    /// The first check avoids the lock once decoding is done, and the second stops two threads from
    /// both decoding. The flag is set last; if Decode throws, it stays false and the next call
    /// tries again.
    /// </summary>
    private void EnsureDecoded()
    {
        if (!isDecoded)
        {
            lock (syncRoot)
            {
                if (!isDecoded)
                {
                    BlockDecoder decoder = new BlockDecoder(ReadData(), GetContainer());
                    decoder.Decode();
                    decodedBuffer = decoder.GetResult();
                    isDecoded = true;
                }
            }
        }
    }
}

/// <summary>
/// Builds normalized Gaussian kernels and convolves 32-bit ARGB bitmaps with them.
/// </summary>
internal sealed class BitmapConvolution
{
    public BitmapConvolution()
    {
    }

    /// <summary>
    /// size must be odd. For size 4 the radius is 2 and y + radius reaches 4, outside the array,
    /// which throws IndexOutOfRangeException.
    /// </summary>
    public static double[,] CreateGaussianKernel(int size, double sigma)
    {
        double[,] kernel = new double[size, size];
        double sum = 0d;
        int radius = size / 2;
        double distance = 0d;
        double normalization = 1d / (2d * Math.PI * Math.Pow(sigma, 2d));

        for (int y = -radius; y <= radius; y++)
        {
            for (int x = -radius; x <= radius; x++)
            {
                distance = (x * x + y * y) / (2d * (sigma * sigma));
                kernel[y + radius, x + radius] = normalization * Math.Exp(-distance);
                sum += kernel[y + radius, x + radius];
            }
        }

        for (int row = 0; row < size; row++)
        {
            for (int column = 0; column < size; column++)
            {
                // Dividing by the sum cancels the normalization constant. Example: size 3 with
                // sigma 1 gives centre 0.2042, edges 0.1238 and corners 0.0751, which together sum
                // to 1.
                kernel[row, column] = kernel[row, column] * (1d / sum);
            }
        }
        return kernel;
    }

    /// <summary>
    /// Only interior pixels are convolved, so a border radius pixels wide stays all zero, which is
    /// transparent black. Only the kernel's width is read, so the kernel is used as if square.
    /// </summary>
    public static System.Drawing.Bitmap ApplyConvolution(System.Drawing.Bitmap source, double[,] kernel, float alphaFactor, double factor, int bias)
    {
        System.Drawing.Imaging.BitmapData sourceData = source.LockBits(
            new System.Drawing.Rectangle(0, 0, source.Width, source.Height),
            System.Drawing.Imaging.ImageLockMode.ReadOnly,
            System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        byte[] sourceBuffer = new byte[sourceData.Stride * sourceData.Height];
        byte[] resultBuffer = new byte[sourceData.Stride * sourceData.Height];
        Marshal.Copy(sourceData.Scan0, sourceBuffer, 0, sourceBuffer.Length);
        // The source is unlocked right after copying, and all further work reads the managed copy.
        source.UnlockBits(sourceData);

        int kernelWidth = kernel.GetLength(1);
        int radius = (kernelWidth - 1) / 2;

        // A bitmap no larger than the kernel gives no iterations and an all-zero result.
        for (int y = radius; y < source.Height - radius; y++)
        {
            for (int x = radius; x < source.Width - radius; x++)
            {
                double blue = 0d;
                double green = 0d;
                double red = 0d;
                double alpha = 0d;
                // Format32bppArgb stores each pixel in memory as blue, green, red, alpha, which
                // fixes the +0 to +3 offsets below.
                int offset = y * sourceData.Stride + x * 4;

                for (int ky = -radius; ky <= radius; ky++)
                {
                    for (int kx = -radius; kx <= radius; kx++)
                    {
                        int sampleOffset = offset + kx * 4 + ky * sourceData.Stride;
                        double weight = kernel[ky + radius, kx + radius];
                        blue += sourceBuffer[sampleOffset] * weight;
                        green += sourceBuffer[sampleOffset + 1] * weight;
                        red += sourceBuffer[sampleOffset + 2] * weight;
                        alpha += sourceBuffer[sampleOffset + 3] * weight;
                    }
                }

                // Example: a uniform grey of 100 with a normalized kernel, factor 1 and bias 200
                // gives 300, which the clamp below cuts to 255.
                blue = factor * blue + bias;
                green = factor * green + bias;
                red = factor * red + bias;
                alpha = factor * alpha + bias;

                blue = blue > 255d ? 255d : blue < 0d ? 0d : blue;
                green = green > 255d ? 255d : green < 0d ? 0d : green;
                red = red > 255d ? 255d : red < 0d ? 0d : red;
                alpha = alpha > 255d ? 255d : alpha < 0d ? 0d : alpha;

                resultBuffer[offset] = (byte)blue;
                resultBuffer[offset + 1] = (byte)green;
                resultBuffer[offset + 2] = (byte)red;
                // Alpha is clamped first, then scaled and capped again. For example alpha 255 with
                // alphaFactor 0.5 gives 127.5, which the cast truncates to 127.
                resultBuffer[offset + 3] = (byte)Math.Min(alpha * alphaFactor, 255d);
            }
        }

        // Bitmap(int, int) creates a Format32bppArgb image, the same layout the buffer was built
        // in.
        System.Drawing.Bitmap result = new System.Drawing.Bitmap(source.Width, source.Height);
        System.Drawing.Imaging.BitmapData resultData = result.LockBits(
            new System.Drawing.Rectangle(0, 0, result.Width, result.Height),
            System.Drawing.Imaging.ImageLockMode.WriteOnly,
            System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        Marshal.Copy(resultBuffer, 0, resultData.Scan0, resultBuffer.Length);
        result.UnlockBits(resultData);
        return result;
    }
}
