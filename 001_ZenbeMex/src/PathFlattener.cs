/*
 * Turns a path into a copy made of cubic Bezier segments: a PathData's Accept call drives
 * PathFlattener, which opens a new figure in CanAccept, converts each point run from CanHandle
 * into straight-line Beziers, copies Beziers from CanProcess as they are, and adds a closing
 * segment in CanDecline for closed figures. The start and last points carried between these
 * callbacks are what let the closing segment be drawn. The other classes are small standalone
 * helpers: an element with a fixed node kind, per-side border byte storage with scaled spacings,
 * story type names and groupings, an exact-equality line segment with intersection tests, and a
 * reader that fills load settings from string attributes.
 */
using System;
using System.Drawing;
using ZenbeMex;

internal sealed class PathFlattener : IAcceptanceRule
{
    /// <summary>
    /// Set only in CanAccept, so every segment callback depends on a figure having been opened
    /// first.
    /// </summary>
    private PathFigure currentFigure;
    /// <summary>
    /// Reset per figure; the first point of the figure's first non-empty segment becomes
    /// startPoint, and the closing segment depends on this flag.
    /// </summary>
    private bool hasStartPoint;
    private readonly PathData result = new PathData();
    private PointF startPoint = PointF.Empty;
    private PointF lastPoint = PointF.Empty;
    public PathFlattener()
    {
    }

    /// <summary>
    /// The geometry is flattened, and only the fill and stroke styles are carried over to the new
    /// shape.
    /// </summary>
    public static DrawingShape ClonePath(DrawingShape source)
    {
        DrawingShape copy = new DrawingShape(FlattenPath(source.GetPath()));
        copy.ApplyStyle(source.GetFill());
        copy.ApplyStyle(source.GetStroke());
        return copy;
    }

    public static PathData FlattenPath(PathData source)
    {
        // A fresh instance per call keeps the figure state of one path from leaking into another.
        PathFlattener flattener = new PathFlattener();
        source.Accept(flattener);
        return flattener.result;
    }

    bool IAcceptanceRule.CanAccept(PathFigure figure)
    {
        currentFigure = new PathFigure();
        currentFigure.SetClosed(figure.IsClosed());
        hasStartPoint = false;
        return true;
    }

    bool IAcceptanceRule.CanDecline(PathFigure figure)
    {
        // Adds a straight Bezier from the last point back to the first point, so a closed figure
        // ends where it began; a closed figure with no points gets no such segment.
        if (currentFigure.IsClosed() && hasStartPoint)
        {
            currentFigure.GetSegments().Add(CreateLineCurve(lastPoint, startPoint));
        }
        result.GetFigures().Add(currentFigure);
        return true;
    }

    bool IAcceptanceRule.CanHandle(PathShape3 shape)
    {
        // An empty point run adds nothing and leaves the start and last points as they were.
        if (shape.GetPoints().GetCount() == 0)
        {
            return true;
        }
        PointF previous = shape.GetPoints()[0];
        if (!hasStartPoint)
        {
            startPoint = previous;
            hasStartPoint = true;
        }
        // N points give N-1 segments; for example, three points A, B, C give A→B and B→C, and
        // lastPoint becomes C.
        for (int i = 1; i < shape.GetPoints().GetCount(); i++)
        {
            PointF current = shape.GetPoints()[i];
            currentFigure.GetSegments().Add(CreateLineCurve(previous, current));
            previous = current;
        }
        lastPoint = previous;
        return true;
    }

    /// <summary>
    /// Both control points lie on the segment, so the cubic traces a straight line. For example,
    /// (0,0) to (4,0) has length 4, the point 2 along it is (2,0), and the result is
    /// Bezier((0,0),(2,0),(2,0),(4,0)).
    /// </summary>
    private static BezierSegment2 CreateLineCurve(PointF from, PointF to)
    {
        LineSegment2 line = new LineSegment2(from, to);
        PointF middle = line.GetPointAt(0.5f * line.GetLength());
        return new BezierSegment2(from, middle, middle, to);
    }

    bool IAcceptanceRule.CanProcess(BezierSegment2 segment)
    {
        if (!hasStartPoint)
        {
            startPoint = segment.GetStart();
            hasStartPoint = true;
        }
        // Curves already in Bezier form are added unchanged, and only their end point is kept for
        // a later closing segment.
        currentFigure.GetSegments().Add(segment);
        lastPoint = segment.GetEnd();
        return true;
    }
}

internal sealed class FixedKindPath : ShapeElement
{

    public FixedKindPath()
    {
    }

    internal override NodeKind CreateNode()
    {
        return NodeKind.Path;
    }
}

internal sealed class CellBorders
{
    /// <summary>
    /// Returned as given; unlike the spacings, it is not divided by scale.
    /// </summary>
    private readonly int resolution;

    private readonly int scale;

    private readonly int leftSpacing;

    private readonly int rightSpacing;

    /// <summary>
    /// Three slots, indexed by the BorderIndex value; an index outside 0 to 2 throws
    /// IndexOutOfRangeException on set or get.
    /// </summary>
    private readonly byte[][] topBorders;

    /// <summary>
    /// Left and right keep one array each, and the BorderIndex passed with them is ignored.
    /// </summary>
    private byte[] rightBorder;

    private readonly byte[][] bottomBorders;

    private byte[] leftBorder;

    internal CellBorders(int resolution, int scale, int leftSpacing, int rightSpacing)
    {
        this.resolution = resolution;
        this.scale = scale;
        this.leftSpacing = leftSpacing;
        this.rightSpacing = rightSpacing;
        topBorders = new byte[3][];
        bottomBorders = new byte[3][];
    }

    internal int GetResolution()
    {
        return resolution;
    }

    internal float GetLeftSpacing()
    {
        // Stored as an integer in scale units. For example, leftSpacing 30 with scale 20 gives
        // 1.5. A scale of 0 gives infinity, or NaN when the spacing is also 0, instead of an
        // exception.
        return (float)leftSpacing / (float)scale;
    }

    internal float GetRightSpacing()
    {
        return (float)rightSpacing / (float)scale;
    }

    /// <summary>
    /// The array is stored by reference and not copied.
    /// </summary>
    internal void SetBorder(BorderType type, BorderIndex index, byte[] data)
    {
        switch (type)
        {
            case BorderType.Top:
                topBorders[(int)index] = data;
                return;
            case BorderType.Bottom:
                bottomBorders[(int)index] = data;
                return;
            case BorderType.Left:
                leftBorder = data;
                return;
            case BorderType.Right:
                rightBorder = data;
                return;
            default:
                throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2077001415));
        }
    }

    /// <summary>
    /// An unset side returns null. A type outside the four cases returns an empty array here,
    /// whereas SetBorder throws for the same input.
    /// </summary>
    internal byte[] GetBorder(BorderType type, BorderIndex index)
    {
        switch (type)
        {
            case BorderType.Top:
                return topBorders[(int)index];
            case BorderType.Bottom:
                return bottomBorders[(int)index];
            case BorderType.Left:
                return leftBorder;
            case BorderType.Right:
                return rightBorder;
            default:
                return new byte[0];
        }
    }
}

internal sealed class StoryTypeHelper
{
    public StoryTypeHelper()
    {
    }

    public static string GetStoryName(StoryType type)
    {
        switch (type)
        {
            case StoryType.None:
                return StringTable2.Lookup(-2077005677);
            case StoryType.MainText:
                return StringTable2.Lookup(-2076676867);
            case StoryType.Footnotes:
                return StringTable2.Lookup(-2076676882);
            case StoryType.Endnotes:
                return StringTable2.Lookup(-2076676322);
            case StoryType.Comments:
                return StringTable2.Lookup(-2076810234);
            case StoryType.Textbox:
                return StringTable2.Lookup(-2076676337);
            case StoryType.EvenPagesHeader:
                return StringTable2.Lookup(-2076676295);
            case StoryType.PrimaryHeader:
                return StringTable2.Lookup(-2076676317);
            case StoryType.EvenPagesFooter:
                return StringTable2.Lookup(-2076676265);
            case StoryType.PrimaryFooter:
                return StringTable2.Lookup(-2076676231);
            case StoryType.FirstPageHeader:
                return StringTable2.Lookup(-2076676243);
            case StoryType.FirstPageFooter:
                return StringTable2.Lookup(-2076676201);
            case StoryType.FootnoteSeparator:
                return StringTable2.Lookup(-2076676167);
            case StoryType.FootnoteContinuationSeparator:
                return StringTable2.Lookup(-2076676191);
            case StoryType.FootnoteContinuationNotice:
                return StringTable2.Lookup(-2076676155);
            case StoryType.EndnoteSeparator:
                return StringTable2.Lookup(-2076676124);
            case StoryType.EndnoteContinuationSeparator:
                return StringTable2.Lookup(-2076676595);
            case StoryType.EndnoteContinuationNotice:
                return StringTable2.Lookup(-2076676574);
            default:
                throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076676542));
        }
    }

    /// <summary>
    /// Footnotes, endnotes and comments are grouped together; separator and continuation stories
    /// are not counted here.
    /// </summary>
    public static bool IsNoteStory(StoryType type)
    {
        if (type == StoryType.Footnotes || type == StoryType.Endnotes || type == StoryType.Comments)
        {
            return true;
        }
        return false;
    }

    public static bool IsHeaderOrFooter(StoryType type)
    {
        return IsHeader(type) || IsFooter(type);
    }

    /// <summary>
    /// The three header kinds are split between the case labels and the default branch; adding a
    /// header kind means updating one of them.
    /// </summary>
    public static bool IsHeader(StoryType type)
    {
        switch (type)
        {
            case StoryType.EvenPagesHeader:
            case StoryType.FirstPageHeader:
                return true;
            default:
                return type == StoryType.PrimaryHeader;
        }
    }

    public static bool IsFooter(StoryType type)
    {
        switch (type)
        {
            case StoryType.EvenPagesFooter:
            case StoryType.FirstPageFooter:
                return true;
            default:
                return type == StoryType.PrimaryFooter;
        }
    }

    public static StoryType ToStoryType(ZenbeMex.Notes.FootnoteSeparatorType type)
    {
        // The mapping relies on enum arithmetic: separator value 0 gives FootnoteSeparator, and
        // value n gives the StoryType whose numeric value is n higher, so the two enums' orders
        // must line up.
        return StoryType.FootnoteSeparator + (int)type;
    }
}

internal sealed class LineSegment
{
    private readonly PointF start;

    private readonly PointF end;

    private readonly LineSegment3 line;

    internal LineSegment(PointF start, PointF end)
    {
        this.start = start;
        this.end = end;
        line = new LineSegment3(start, end);
    }

    /// <summary>
    /// Equality is exact and direction-sensitive: A→B does not equal B→A, and points are compared
    /// with PointF.Equals with no tolerance.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if ((object)this == obj)
        {
            return true;
        }
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return EqualsSegment((LineSegment)obj);
    }

    public override int GetHashCode()
    {
        // Combines the same two points that Equals compares, so equal segments always hash alike.
        return start.GetHashCode() * 397 ^ end.GetHashCode();
    }

    /// <summary>
    /// Returns either no points or exactly one, filled in by LineSegment3.Intersect, which lets
    /// callers iterate over the result without a null check.
    /// </summary>
    internal PointF[] Intersect(LineSegment other)
    {
        PointF[] points = new PointF[1];
        if (LineSegment3.Intersect(line, new LineSegment3(other.Start(), other.End()), points, true))
        {
            return points;
        }
        return new PointF[0];
    }

    internal bool Intersects(LineSegment other)
    {
        return LineSegment3.Intersect(line, other.line);
    }

    internal bool IsHorizontal()
    {
        // Compares Y values through MathUtil.AreEqual rather than with ==.
        return MathUtil.AreEqual(start.Y, end.Y);
    }

    private bool EqualsSegment(LineSegment other)
    {
        if (start.Equals(other.start))
        {
            return end.Equals(other.end);
        }
        return false;
    }

    internal PointF Start()
    {
        return start;
    }

    internal PointF End()
    {
        return end;
    }
}

internal sealed class LoadOptionsReader
{
    private FlagSet19 protection;
    /// <summary>
    /// Defaults used when ApplyOptions never sees the matching key; protection and encoding start
    /// at their type's default value.
    /// </summary>
    private LayoutEngine2 loadOptions = new IdentityPointMapper();
    private FileFormat format = FileFormat.Default;
    private FlagSet21 encoding;
    private ShapeAlignment compatibilityOptions;
    public LoadOptionsReader()
    {
    }

    /// <summary>
    /// Each keyed setting is optional, and a missing key keeps the earlier value, so repeated calls
    /// build on each other. Compatibility options are always replaced by whatever
    /// ShapeAlignment.FromAttributes returns for the whole map.
    /// </summary>
    public void ApplyOptions(ItemMap<string> attributes)
    {
        if (attributes.ContainsKey(StringTable2.Lookup(-2076764636)))
        {
            loadOptions = LayoutEngine2.CreateByName(attributes[StringTable2.Lookup(-2076764636)]);
        }
        if (attributes.ContainsKey(StringTable2.Lookup(-2076764585)))
        {
            protection = FlagSetConverter.ParseFlagSet19(attributes[StringTable2.Lookup(-2076764585)]);
        }
        if (attributes.ContainsKey(StringTable2.Lookup(-2076764549)))
        {
            // Parsed with ParseFlagSet20 but stored as a FileFormat.
            format = FlagSetConverter.ParseFlagSet20(attributes[StringTable2.Lookup(-2076764549)]);
        }
        if (attributes.ContainsKey(StringTable2.Lookup(-2076764561)))
        {
            encoding = FlagSetConverter.ParseFlagSet21(attributes[StringTable2.Lookup(-2076764561)]);
        }
        compatibilityOptions = ShapeAlignment.FromAttributes(attributes);
    }

    public LayoutEngine2 GetLoadOptions()
    {
        return loadOptions;
    }

    public FlagSet19 GetProtection()
    {
        return protection;
    }

    public FileFormat GetFormat()
    {
        return format;
    }

    public FlagSet21 GetEncoding()
    {
        return encoding;
    }

    public ShapeAlignment GetCompatibilityOptions()
    {
        return compatibilityOptions;
    }
}
