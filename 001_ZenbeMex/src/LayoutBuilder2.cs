internal sealed partial class LayoutBuilder2
{
    /// <summary>
    /// Holds the drawing produced by a factory: either a path built here or a preset fragment with
    /// named adjustments written into it.
    /// </summary>
    private readonly Diagram shape;

    private readonly ShapeTransform2 box;

    private readonly AnchorInfo anchor;

    /// <summary>
    /// Instances come only from the static factories. The shape, box and anchor are fixed here and
    /// exposed unchanged by the getters.
    /// </summary>
    private LayoutBuilder2(Diagram diagram, ShapeTransform2 bounds, AnchorInfo anchorInfo)
    {
        shape = diagram;
        box = bounds;
        anchor = anchorInfo;
    }

    /// <summary>
    /// Chooses how to draw a connector between the segment ends. A port whose shape name differs
    /// from the table string gets a preset shape fitted to the line box. Otherwise the band kind
    /// decides: plain flags give a bare line or arc, other flags give a filled arrow preset, and
    /// Elbow ignores the flags entirely.
    /// </summary>
    public static LayoutBuilder2 Build(LineSegment2 segment, LayoutOptions3 options, EdgeFlags flags, PortSide port)
    {
        if (port.GetShapeName() != StringTable.Get(1247161228))
        {
            return CreatePresetShape(segment, options, port);
        }
        switch (flags.GetBandKind())
        {
            case BandKind.Straight:
                if (flags.IsPlain())
                {
                    return CreateLine(segment, options);
                }
                return CreateArrow(segment, options, flags);
            case BandKind.Arc:
                if (flags.IsPlain())
                {
                    return CreateArc(segment, options, false);
                }
                return CreateArrowArc(segment, options, false, flags);
            case BandKind.ReverseArc:
                if (flags.IsPlain())
                {
                    return CreateArc(segment, options, true);
                }
                return CreateArrowArc(segment, options, true, flags);
            case BandKind.Elbow:
                return CreateElbow(segment, options);
        }
        // Reached only for a band kind outside the four handled cases.
        throw new System.InvalidOperationException(StringTable.Get(1247161209));
    }

    /// <summary>
    /// Routes a right-angled path between the segment ends. When no pair of start and end sides
    /// produces a route, it falls back to a straight line.
    /// </summary>
    private static LayoutBuilder2 CreateElbow(LineSegment2 segment, LayoutOptions3 options)
    {
        ShapeTransform2 bounds;
        FindRoute(segment, out Route route);
        if (route == null)
        {
            return CreateLine(segment, options);
        }
        // The box covers only the start and end points, in EMU. TryRoute takes every bend
        // coordinate from the start, the end or their midpoint, so bends stay inside it.
        bounds = new ShapeTransform2();
        bounds.SetX(UnitConverter4.PointsToEmu(System.Math.Min(route.GetStart().X, route.GetEnd().X)));
        bounds.SetY(UnitConverter4.PointsToEmu(System.Math.Min(route.GetStart().Y, route.GetEnd().Y)));
        bounds.SetWidth(UnitConverter4.PointsToEmu(System.Math.Max(route.GetStart().X, route.GetEnd().X)) - bounds.GetX());
        bounds.SetHeight(UnitConverter4.PointsToEmu(System.Math.Max(route.GetStart().Y, route.GetEnd().Y)) - bounds.GetY());
        // Width and height are floored at 91440 EMU, so an axis-aligned route still gets a nonzero
        // box. For example, a route from (10,20) to (50,20) has zero height before this step.
        bounds.SetWidth(System.Math.Max(91440.0, bounds.GetWidth()));
        bounds.SetHeight(System.Math.Max(91440.0, bounds.GetHeight()));
        Diagram diagram = new Diagram();
        FilterSettings path;
        path = new FilterSettings();
        diagram.GetPaths().Add(path);
        // Every point is stored as an EMU offset from the box corner: the start as a SingleItem,
        // then each bend and finally the end as ItemList8 entries.
        path.AddRule(new SingleItem(ToLocal(route.GetStart(), bounds)));
        foreach (System.Drawing.PointF bend in route.GetBends())
        {
            path.AddRule(new ItemList8(ToLocal(bend, bounds)));
        }
        path.AddRule(new ItemList8(ToLocal(route.GetEnd(), bounds)));
        // The anchor is the midpoint of the original segment with a default angle, not the center
        // of the route box.
        double centerX = (double)(segment.Start().X + segment.End().X) / 2.0;
        double centerY = (double)(segment.Start().Y + segment.End().Y) / 2.0;
        return new LayoutBuilder2(diagram, bounds, new PointAnchor(new System.Drawing.PointF((float)centerX, (float)centerY), new AngleValue()));
    }

    /// <summary>
    /// Tries start sides against end sides in the order the segment lists them and keeps the first
    /// route TryRoute accepts. route is null only if every pair fails.
    /// </summary>
    private static void FindRoute(LineSegment2 segment, out Route route)
    {
        foreach (Direction2 startSide in segment.StartSides())
        {
            foreach (Direction2 endSide in segment.EndSides())
            {
                Route candidate = TryRoute(segment.Start(), segment.End(), startSide, endSide);
                if (candidate != null)
                {
                    route = candidate;
                    return;
                }
            }
        }
        route = null;
    }

    private static CoordinatePair ToLocal(System.Drawing.PointF point, ShapeTransform2 bounds)
    {
        return new CoordinatePair((double)UnitConverter4.PointsToEmu(point.X) - bounds.GetX(), (double)UnitConverter4.PointsToEmu(point.Y) - bounds.GetY());
    }

    /// <summary>
    /// Returns null unless each end lies strictly beyond the other on its chosen side. Aligned ends
    /// need no bend, perpendicular sides get one corner, and opposite sides get two corners at the
    /// midline. For example, start (0,0) leaving Right and end (100,50) with side Left: both face
    /// each other and the sides are opposite and horizontal, so the bends are (50,0) and (50,50).
    /// </summary>
    private static Route TryRoute(System.Drawing.PointF start, System.Drawing.PointF end, Direction2 startSide, Direction2 endSide)
    {
        if (!IsFacing(start, startSide, end) || !IsFacing(end, endSide, start))
        {
            return null;
        }
        if (MathUtil.AreClose(start.X, end.X) || MathUtil.AreClose(start.Y, end.Y))
        {
            return new Route(start, end, new System.Drawing.PointF[0]);
        }
        if (!AreOpposite(startSide, endSide))
        {
            // With perpendicular sides, a vertical start side moves along Y first, giving the
            // corner (start.X, end.Y). A horizontal start side moves along X first, giving the
            // corner (end.X, start.Y).
            if (!IsHorizontal(startSide))
            {
                return new Route(start, end, new System.Drawing.PointF(start.X, end.Y));
            }
            return new Route(start, end, new System.Drawing.PointF(end.X, start.Y));
        }
        if (!IsHorizontal(startSide))
        {
            return new Route(start, end, new System.Drawing.PointF(start.X, (start.Y + end.Y) / 2f), new System.Drawing.PointF(end.X, (start.Y + end.Y) / 2f));
        }
        return new Route(start, end, new System.Drawing.PointF((start.X + end.X) / 2f, start.Y), new System.Drawing.PointF((start.X + end.X) / 2f, end.Y));
    }

    /// <summary>
    /// Equal coordinates count as not facing. Up and Down compare Y, with Up meaning the target has
    /// the smaller Y.
    /// </summary>
    private static bool IsFacing(System.Drawing.PointF from, Direction2 side, System.Drawing.PointF to)
    {
        switch (side)
        {
            case Direction2.Left:
                return from.X > to.X;
            case Direction2.Right:
                return from.X < to.X;
            case Direction2.Up:
                return from.Y > to.Y;
            case Direction2.Down:
                return from.Y < to.Y;
            default:
                throw new System.InvalidOperationException();
        }
    }

    private static bool AreOpposite(Direction2 first, Direction2 second)
    {
        switch (first)
        {
            case Direction2.Left:
                return second == Direction2.Right;
            case Direction2.Right:
                return second == Direction2.Left;
            case Direction2.Up:
                return second == Direction2.Down;
            case Direction2.Down:
                return second == Direction2.Up;
            default:
                throw new System.InvalidOperationException();
        }
    }

    private static bool IsHorizontal(Direction2 side)
    {
        switch (side)
        {
            case Direction2.Left:
            case Direction2.Right:
                return true;
            case Direction2.Up:
            case Direction2.Down:
                return false;
            default:
                throw new System.InvalidOperationException();
        }
    }

    /// <summary>
    /// Builds a curved arrow preset around the arc's circle. If neither arrow flag is set (flags
    /// that are not plain yet carry no heads), it returns a thick arc instead.
    /// </summary>
    private static LayoutBuilder2 CreateArrowArc(LineSegment2 segment, LayoutOptions3 options, bool reverse, EdgeFlags flags)
    {
        GetArcInfo(segment, options.SpaceBefore(), reverse, out ArcInfo arc);
        if (!flags.HasStartArrow() && !flags.HasEndArrow())
        {
            return CreateThickArc(arc, options.LineSpacing());
        }
        // The square box is the arc diameter enlarged by the hanging indent and 30% of line
        // spacing, centered on the arc center.
        float size = arc.GetDiameter() + options.HangingIndent() + options.LineSpacing() * 0.3f;
        // spread is the central angle subtended by a chord of length SpaceAfter, 2·asin(c/d). For
        // example, SpaceAfter 10 on diameter 20 gives 2·asin(0.5) = π/3.
        double spread = System.Math.Asin(options.SpaceAfter() / arc.GetDiameter()) * 2.0;
        ShapeTransform2 bounds = new ShapeTransform2();
        bounds.SetX(UnitConverter4.PointsToEmu(arc.GetCenter().X - size / 2f));
        bounds.SetY(UnitConverter4.PointsToEmu(arc.GetCenter().Y - size / 2f));
        bounds.SetWidth(UnitConverter4.PointsToEmu(size));
        bounds.SetHeight(UnitConverter4.PointsToEmu(size));
        string presetName;
        double startAngle;
        double endAngle;
        // With heads at both ends, the angles are ordered by direction and each end is pulled
        // inward by spread.
        if (flags.HasStartArrow() && flags.HasEndArrow())
        {
            presetName = StringTable.Get(1247161181);
            if (arc.IsClockwise())
            {
                startAngle = arc.GetStartAngle();
                endAngle = arc.GetEndAngle();
            }
            else
            {
                startAngle = arc.GetEndAngle();
                endAngle = arc.GetStartAngle();
            }
            startAngle += spread;
            endAngle -= spread;
        }
        else if (flags.HasStartArrow())
        {
            // With only a start arrow, the arc runs from the end angle back toward the start and
            // stops spread short of it. The direction picks which of the two presets is used.
            if (arc.IsClockwise())
            {
                presetName = StringTable.Get(1247161144);
                startAngle = arc.GetEndAngle();
                endAngle = arc.GetStartAngle() + spread;
            }
            else
            {
                presetName = StringTable.Get(1247161120);
                startAngle = arc.GetEndAngle();
                endAngle = arc.GetStartAngle() - spread;
            }
        }
        else if (arc.IsClockwise())
        {
            // Only an end arrow remains here. The arc keeps its start and stops spread short of
            // the end, and the two preset names swap roles relative to the start-arrow case.
            presetName = StringTable.Get(1247161120);
            startAngle = arc.GetStartAngle();
            endAngle = arc.GetEndAngle() - spread;
        }
        else
        {
            presetName = StringTable.Get(1247161144);
            startAngle = arc.GetStartAngle();
            endAngle = arc.GetEndAngle() + spread;
        }
        // Adding or subtracting spread can push the angles out of the normalized range, so both
        // are normalized again.
        startAngle = MathUtil.NormalizeAngle(startAngle);
        endAngle = MathUtil.NormalizeAngle(endAngle);
        Diagram diagram = DrawingShapeReader.ReadFragment(presetName);
        // Stores thickness as 0.6 of line spacing over box size, then spread and both angles in
        // angle units, then hanging indent minus 30% of line spacing as a fraction of size.
        SetFractionAdjustment(diagram, StringTable.Get(1247161108), options.LineSpacing() / size * 0.6f);
        SetAngleAdjustment(diagram, StringTable.Get(1247161089), spread);
        SetAngleAdjustment(diagram, StringTable.Get(1247161086), endAngle);
        SetAngleAdjustment(diagram, StringTable.Get(1247161067), startAngle);
        SetFractionAdjustment(diagram, StringTable.Get(1247161056), (options.HangingIndent() - options.LineSpacing() * 0.3f) / size);
        return new LayoutBuilder2(diagram, bounds, new ShapeAnchor(diagram, bounds));
    }

    /// <summary>
    /// The box is the diameter plus 30% of the thickness. The first angle adjustment takes the
    /// start angle for clockwise arcs and the end angle otherwise, and the second takes the other
    /// one.
    /// </summary>
    private static LayoutBuilder2 CreateThickArc(ArcInfo arc, float thickness)
    {
        float size = arc.GetDiameter() + thickness * 0.3f;
        ShapeTransform2 bounds = new ShapeTransform2();
        bounds.SetX(UnitConverter4.PointsToEmu(arc.GetCenter().X - size / 2f));
        bounds.SetY(UnitConverter4.PointsToEmu(arc.GetCenter().Y - size / 2f));
        bounds.SetWidth(UnitConverter4.PointsToEmu(size));
        bounds.SetHeight(UnitConverter4.PointsToEmu(size));
        Diagram diagram = DrawingShapeReader.ReadFragment(StringTable.Get(1247161053));
        SetAngleAdjustment(diagram, StringTable.Get(1247161108), arc.IsClockwise() ? arc.GetStartAngle() : arc.GetEndAngle());
        SetAngleAdjustment(diagram, StringTable.Get(1247161089), arc.IsClockwise() ? arc.GetEndAngle() : arc.GetStartAngle());
        SetFractionAdjustment(diagram, StringTable.Get(1247161086), thickness / size * 0.6f);
        return new LayoutBuilder2(diagram, bounds, new ShapeAnchor(diagram, bounds));
    }

    /// <summary>
    /// Every adjustment write goes through here. The two wrappers below first convert radians or
    /// plain fractions into the stored units.
    /// </summary>
    private static void SetAdjustment(Diagram diagram, string name, double value)
    {
        diagram.GetAdjustments().SetValue(name, value);
    }

    private static void SetAngleAdjustment(Diagram diagram, string name, double radians)
    {
        SetAdjustment(diagram, name, UnitConverter4.ToAngleUnits(radians));
    }

    private static void SetFractionAdjustment(Diagram diagram, string name, double fraction)
    {
        SetAdjustment(diagram, name, AngleConverter.ToFixedFraction(fraction));
    }

    /// <summary>
    /// Draws the arc as a path in the circle's bounding square: a start item at the segment start,
    /// then an arc item whose two radii both equal half the diameter.
    /// </summary>
    private static LayoutBuilder2 CreateArc(LineSegment2 segment, LayoutOptions3 options, bool reverse)
    {
        GetArcInfo(segment, options.SpaceBefore(), reverse, out ArcInfo arc);
        ShapeTransform2 bounds = new ShapeTransform2();
        bounds.SetX(UnitConverter4.PointsToEmu(arc.GetCenter().X - arc.GetDiameter() / 2f));
        bounds.SetY(UnitConverter4.PointsToEmu(arc.GetCenter().Y - arc.GetDiameter() / 2f));
        bounds.SetWidth(UnitConverter4.PointsToEmu(arc.GetDiameter()));
        bounds.SetHeight(UnitConverter4.PointsToEmu(arc.GetDiameter()));
        Diagram diagram = new Diagram();
        FilterSettings path;
        path = new FilterSettings();
        diagram.GetPaths().Add(path);
        double startX = (double)UnitConverter4.PointsToEmu(segment.Start().X) - bounds.GetX();
        double startY = (double)UnitConverter4.PointsToEmu(segment.Start().Y) - bounds.GetY();
        path.AddRule(new SingleItem(new CoordinatePair(startX, startY)));
        RotatedArcTransform arcSegment = new RotatedArcTransform();
        arcSegment.SetHeight(new LengthValue(UnitConverter4.PointsToEmu(arc.GetDiameter() / 2.0)));
        arcSegment.SetWidth(new LengthValue(UnitConverter4.PointsToEmu(arc.GetDiameter() / 2.0)));
        arcSegment.SetStartAngle(new FormulaExpression(UnitConverter4.ToAngleUnits(arc.GetStartAngle())));
        // For a counterclockwise arc, subtracting 2π reaches the same end angle the other way
        // round; for example, a sweep of 3π/2 becomes -π/2.
        double sweep = arc.GetSweepAngle();
        if (!arc.IsClockwise())
        {
            sweep -= System.Math.PI * 2.0;
        }
        arcSegment.SetEndAngle(new FormulaExpression(UnitConverter4.ToAngleUnits(sweep)));
        path.AddRule(arcSegment);
        // The anchor sits at the circle center, with the angle halfway between the start and end
        // angles.
        return new LayoutBuilder2(diagram, bounds, new PointAnchor(arc.GetCenter(), AngleValue.FromRadians((arc.GetStartAngle() + arc.GetEndAngle()) / 2.0)));
    }

    /// <summary>
    /// The sign of spacing sets the direction, flipped by reverse; zero spacing gives
    /// counterclockwise either way. The diameter is never shorter than the segment, which keeps the
    /// square root in ArcInfo non-negative. Both candidate centers are built and one is kept.
    /// </summary>
    private static void GetArcInfo(LineSegment2 segment, float spacing, bool reverse, out ArcInfo arc)
    {
        bool clockwise = (reverse ? (spacing < 0f) : (spacing > 0f));
        float diameter = ((segment.Length() < System.Math.Abs(spacing)) ? System.Math.Abs(spacing) : segment.Length());
        ArcInfo leftArc = new ArcInfo(segment, diameter, true, clockwise);
        ArcInfo rightArc = new ArcInfo(segment, diameter, false, clockwise);
        // The chained != acts as an XOR of three booleans, so the left arc is chosen when an odd
        // number of them is true. For example, clockwise, not reverse and a left sweep of 1 radian
        // give true != true = false, then false != true = true, so the left arc is chosen.
        if (clockwise != !reverse != leftArc.GetSweepAngle() < System.Math.PI)
        {
            arc = leftArc;
        }
        else
        {
            arc = rightArc;
        }
    }

    /// <summary>
    /// Fits the port's preset into the box a plain line would get, then adds the line's rotation to
    /// the orientation transform that CreateTransform produced.
    /// </summary>
    private static LayoutBuilder2 CreatePresetShape(LineSegment2 segment, LayoutOptions3 options, PortSide port)
    {
        ShapeTransform2 lineBox = ComputeBox(segment, options);
        ShapeTransform2 bounds = ShapeHelperBase.CreateTransform(lineBox.GetBounds(), port.GetOrientation());
        bounds.SetTransform(new AngleValue(bounds.GetTransform().GetRadians() + lineBox.GetTransform().GetRadians()));
        Diagram diagram = ShapeHelperBase.CreateShape(port);
        return new LayoutBuilder2(diagram, bounds, new ShapeAnchor(diagram, bounds));
    }

    /// <summary>
    /// Builds a two-point path across the vertical middle of the unrotated box; the box rotation
    /// lays it along the segment. The anchor is the box center converted back to points, carrying
    /// the segment angle.
    /// </summary>
    private static LayoutBuilder2 CreateLine(LineSegment2 segment, LayoutOptions3 options)
    {
        ShapeTransform2 bounds = ComputeBox(segment, options);
        Diagram diagram = new Diagram();
        FilterSettings path;
        path = new FilterSettings();
        diagram.GetPaths().Add(path);
        path.AddRule(new SingleItem(new CoordinatePair(0.0, bounds.GetHeight() / 2.0)));
        path.AddRule(new ItemList8(new CoordinatePair(bounds.GetWidth(), bounds.GetHeight() / 2.0)));
        float centerX = UnitConverter4.EmuToPoints((float)(bounds.GetX() + bounds.GetWidth() / 2.0));
        float centerY = UnitConverter4.EmuToPoints((float)(bounds.GetY() + bounds.GetHeight() / 2.0));
        return new LayoutBuilder2(diagram, bounds, new PointAnchor(new System.Drawing.PointF(centerX, centerY), AngleValue.FromRadians(segment.Angle())));
    }

    /// <summary>
    /// Without arrowheads the band height drops to 60% of line spacing. The preset depends on which
    /// ends have heads, and only the arrow presets receive the two fixed adjustments.
    /// </summary>
    private static LayoutBuilder2 CreateArrow(LineSegment2 segment, LayoutOptions3 options, EdgeFlags flags)
    {
        float thickness = options.LineSpacing();
        if (!flags.HasStartArrow() && !flags.HasEndArrow())
        {
            thickness = options.LineSpacing() * 0.6f;
        }
        ShapeTransform2 bounds = ComputeBox(segment, options, thickness);
        string presetName;
        if (flags.HasStartArrow() && flags.HasEndArrow())
        {
            presetName = StringTable.Get(1247161038);
        }
        else if (flags.HasStartArrow())
        {
            presetName = StringTable.Get(1247161009);
        }
        else if (flags.HasEndArrow())
        {
            presetName = StringTable.Get(1247160993);
        }
        else
        {
            presetName = StringTable.Get(1247208258);
        }
        Diagram diagram = DrawingShapeReader.ReadFragment(presetName);
        if (flags.HasStartArrow() || flags.HasEndArrow())
        {
            SetAdjustment(diagram, StringTable.Get(1247161108), 60000.0);
            SetAdjustment(diagram, StringTable.Get(1247161089), 50000.0);
        }
        return new LayoutBuilder2(diagram, bounds, new ShapeAnchor(diagram, bounds));
    }

    private static ShapeTransform2 ComputeBox(LineSegment2 segment, LayoutOptions3 options)
    {
        return ComputeBox(segment, options, options.LineSpacing());
    }

    private static ShapeTransform2 ComputeBox(LineSegment2 segment, LayoutOptions3 options, float height)
    {
        return ComputeBox(segment, options.LeftIndent(), options.FirstLineIndent(), options.RightIndent(), height);
    }

    /// <summary>
    /// Centers the usable part of the segment: whatever length exceeds reserved is split evenly
    /// onto both insets. For example, length 100, reserved 40 and insets 5 and 10 give an extra of
    /// 60, offsets of 35 and 40, and a width of 25 between positions 35 and 60 along the line.
    /// </summary>
    private static ShapeTransform2 ComputeBox(LineSegment2 segment, float reserved, float startInset, float endInset, float height)
    {
        float extra = segment.Length() - reserved;
        float startOffset = startInset + extra / 2f;
        float endOffset = endInset + extra / 2f;
        System.Drawing.PointF startPoint = GeometryHelper2.OffsetTowardPoint(segment.Start(), segment.End(), startOffset);
        System.Drawing.PointF endPoint = GeometryHelper2.OffsetTowardPoint(segment.Start(), segment.End(), segment.Length() - endOffset);
        float width = segment.Length() - startOffset - endOffset;
        ShapeTransform2 bounds = new ShapeTransform2();
        // The box is placed unrotated, centered on the midpoint of the two inset points. The
        // segment angle goes into the transform rather than into the coordinates.
        bounds.SetX(UnitConverter4.PointsToEmu((startPoint.X + endPoint.X) / 2f - width / 2f));
        bounds.SetY(UnitConverter4.PointsToEmu((startPoint.Y + endPoint.Y) / 2f - height / 2f));
        bounds.SetWidth(UnitConverter4.PointsToEmu(width));
        bounds.SetHeight(UnitConverter4.PointsToEmu(height));
        bounds.SetTransform(AngleValue.FromAngleUnits(UnitConverter4.ToAngleUnits(segment.Angle())));
        return bounds;
    }

    public Diagram GetShape()
    {
        return shape;
    }

    /// <summary>
    /// Returns false for a collapsed box, for example when the insets consume the whole segment
    /// length and ComputeBox produces a zero or negative width.
    /// </summary>
    public bool HasWidth()
    {
        return MathUtil.IsPositive(this.GetBox().GetWidth());
    }

    public ShapeTransform2 GetBox()
    {
        return box;
    }

    public AnchorInfo GetAnchor()
    {
        return anchor;
    }

    private sealed partial class Route
    {
        /// <summary>
        /// Holds the endpoints and zero, one or two bends in travel order, all in points, as
        /// TryRoute builds them.
        /// </summary>
        private readonly System.Drawing.PointF start;

        private readonly System.Drawing.PointF end;

        private readonly System.Drawing.PointF[] bends;

        public Route(System.Drawing.PointF startPoint, System.Drawing.PointF endPoint, params System.Drawing.PointF[] bendPoints)
        {
            start = startPoint;
            end = endPoint;
            bends = bendPoints;
        }
    }

    private sealed partial class ArcInfo
    {
        private readonly System.Drawing.PointF center;

        private readonly float diameter;

        private readonly double startAngle;

        private readonly double endAngle;

        private readonly bool clockwise;

        /// <summary>
        /// The center lies on the chord's perpendicular bisector at distance sqrt(d² − L²)/2 from
        /// the midpoint; d = L gives distance 0, a half circle. The start and end angles are the
        /// normalized directions from the center to each segment end.
        /// </summary>
        public ArcInfo(LineSegment2 segment, float arcDiameter, bool leftSide, bool isClockwise)
        {
            diameter = arcDiameter;
            clockwise = isClockwise;
            System.Drawing.PointF middle = new System.Drawing.PointF((segment.Start().X + segment.End().X) / 2f, (segment.Start().Y + segment.End().Y) / 2f);
            double distance = System.Math.Sqrt(arcDiameter * arcDiameter - segment.Length() * segment.Length()) / 2.0;
            // The left side adds a quarter turn to the segment angle, and the right side subtracts
            // one.
            double direction = segment.Angle() + System.Math.PI / 2.0 * (leftSide ? 1.0 : -1.0);
            double offsetX = distance * System.Math.Cos(direction);
            double offsetY = distance * System.Math.Sin(direction);
            center = new System.Drawing.PointF(middle.X + (float)offsetX, middle.Y + (float)offsetY);
            startAngle = MathUtil.NormalizeAngle(System.Math.Atan2(segment.Start().Y - center.Y, segment.Start().X - center.X));
            endAngle = MathUtil.NormalizeAngle(System.Math.Atan2(segment.End().Y - center.Y, segment.End().X - center.X));
        }
    }
}
