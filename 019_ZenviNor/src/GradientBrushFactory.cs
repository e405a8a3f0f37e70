/// <summary>
/// Colors each pixel of a fill by casting a ray from the packet's primary point through the pixel
/// and finding where the ray crosses the outline of the packet's geometry. The factory keeps the
/// packet and hands it to every GradientBrush it creates. The brush's constructor maps device
/// pixels into geometry space, splits the outline into line, quadratic and cubic segments, and
/// gives segment start points their index colors. If the secondary point is nonzero, it also builds
/// a scaled copy of the outline. GenerateRow then picks, per pixel, the outer color, a blend from
/// the header color to the edge color, or a vertex-color table lookup.
/// </summary>
internal sealed class GradientBrushFactory : ColorTableFilterBase
{
    private RenderPacket packet;

    public GradientBrushFactory(RenderPacket packet, AffineMatrix3 matrix = null) : base(matrix)
    {
        this.packet = packet;
    }

    protected override ColorTableFilterBase.ColorTableFilterResult CreateInstance(ColorTableFilterBase.ColorTableFilterInput input)
    {
        return new GradientBrush(this, input);
    }

    /// <summary>
    /// All fields are set once in the constructor and only read per pixel, except ray, whose end is
    /// overwritten for every pixel.
    /// </summary>
    internal sealed class GradientBrush : ColorTableFilterBase.ColorTableFilterResult
    {
        private RenderPacket packet;
        private ColorOutput output;
        private bool uniformAlpha;
        private FloatColor opacityColor;
        private AffineMatrix3 matrix;
        private System.Collections.Generic.List<ColorStop> colorStops;
        private System.Collections.Generic.List<GradientSegment> segments;
        /// <summary>
        /// Stays null unless the packet's secondary point is nonzero and the outer outline is
        /// usable.
        /// </summary>
        private System.Collections.Generic.List<GradientSegment> scaledSegments;
        private FloatRect2 bounds;
        private AffineMatrix3.Transform2 transformer;
        /// <summary>
        /// Its start is fixed at the primary point. GenerateRow sets its end to the current pixel
        /// before any intersection test, because the line solver reads this field rather than the
        /// line array.
        /// </summary>
        private LineSegment2 ray;

        public GradientBrush(GradientBrushFactory factory, ColorTableFilterBase.ColorTableFilterInput input) : base(factory, input)
        {
            packet = factory.packet;
            output = ColorOutput.Default;
            uniformAlpha = true;
            // Scales the 0–255 paint alpha to 0–1.
            float alpha = input.Paint.GetAlpha() * 0.003921569f;
            // uniformAlpha was just set to true, so the single-value color is always the one built
            // here.
            opacityColor = uniformAlpha ? new FloatColor(alpha) : new FloatColor(1f, 1f, 1f, alpha);
            matrix = new AffineMatrix3();
            // ComputeTransform fills matrix, and transformer is the delegate MapPixel later
            // applies to each pixel.
            factory.ComputeTransform(input, matrix);
            transformer = matrix.GetTransformer();
            bounds = packet.GetGeometry().GetBounds();
            ray = new LineSegment2();
            ray.points[0].CopyFrom(packet.GetPrimaryBuffer());
            // The order matters: BuildScaledSegments reads segments, so it must run after
            // BuildSegments.
            BuildSegments();
            CollectColorStops();
            BuildScaledSegments();
        }

        public override ColorOutput GetOutput()
        {
            return output;
        }

        /// <summary>
        /// Writes count ARGB values into buffer from offset on, for pixels x through x+count-1 on
        /// row y. A pixel stays 0 when the outline was judged empty or when the spread point lies
        /// outside the geometry bounds.
        /// </summary>
        public override void GenerateRow(int x, int y, int[] buffer, int offset, int count)
        {
            Vector22 point;
            ShadeSample sample;
            int color;
            int index = offset;
            int column = x;
            while (count > 0)
            {
                color = 0;
                if (segments != null)
                {
                    point = MapPixel(column, y);
                    // Repeat and Mirror fold the mapped point back into the bounds on each axis
                    // independently. Other modes leave the point as it is, so a point past the
                    // bounds fails the Contains test and its pixel stays 0.
                    point.X = ApplySpread(point.X, bounds.Left, bounds.Right, packet.GetFirstState());
                    point.Y = ApplySpread(point.Y, bounds.Top, bounds.Bottom, packet.GetSecondState());
                    if (PathGeometry2.Contains(bounds, point.X, point.Y))
                    {
                        ray.points[1].CopyFrom(point);
                        sample = FindIntersection(point, segments);
                        // The code reads the sample distance as a position along the ray from the
                        // primary point through this pixel. A value at or below 0 means there is
                        // no crossing ahead; 1 or more means the outline is reached at or beyond
                        // the pixel.
                        if (sample == null || sample.GetDistance() <= 0d)
                        {
                            color = GetOuterColor();
                        }
                        else if (sample.GetDistance() >= 1d)
                        {
                            // With a scaled inner outline, a pixel that the scaled outline also
                            // reaches at or beyond takes the outer color. Other pixels are blended
                            // by the nearest single crossing from FindNearestInnerIntersection,
                            // and get 0 when there is none.
                            if (scaledSegments != null)
                            {
                                ShadeSample scaled = FindIntersection(point, scaledSegments);
                                if (scaled == null || scaled.GetDistance() >= 1d)
                                {
                                    color = GetOuterColor();
                                }
                                else
                                {
                                    ShadeSample inner = FindNearestInnerIntersection(point);
                                    color = inner != null ? Interpolate((float)inner.GetDistance(), sample.GetColor()) : 0;
                                }
                            }
                            else
                            {
                                // Example: an outline crossed at distance 4 gives position 0.25.
                                // Interpolate then blends three quarters of the header color with
                                // one quarter of the sample's edge color.
                                color = Interpolate((float)(1d / sample.GetDistance()), sample.GetColor());
                            }
                        }
                    }
                }
                buffer[index] = color;
                count--;
                index++;
                column++;
            }
        }

        /// <summary>
        /// Example with min 0 and max 10. Mirror wraps 13 into [0, 20), where it stays 13, then
        /// reflects it to 10 - 3 = 7. Repeat turns 13 into 3.
        /// </summary>
        private static float ApplySpread(float value, float min, float max, SpreadMode mode)
        {
            if (mode == SpreadMode.Repeat)
            {
                return Wrap(value, min, max);
            }
            if (mode == SpreadMode.Mirror)
            {
                value = Wrap(value, min, max + (max - min));
                if (value >= max)
                {
                    value = max - (value - max);
                }
                return value;
            }
            return value;
        }

        /// <summary>
        /// Shifts value into [min, max) by whole multiples of the range, and max itself maps to
        /// min. Example with 0..10: for 23, floor(13 / 10) + 1 = 2 ranges are removed, giving 3.
        /// For -3, ceil(3 / 10) = 1 range is added, giving 7.
        /// </summary>
        private static float Wrap(float value, float min, float max)
        {
            float range = max - min;
            if (value >= max)
            {
                value -= ((float)System.Math.Floor((double)((value - max) / range)) + 1f) * range;
            }
            else if (value < min)
            {
                value += (float)System.Math.Ceiling((double)((min - value) / range)) * range;
            }
            return value;
        }

        /// <summary>
        /// A quick reject used before the exact solvers. It returns true when the ray starting at
        /// line[0] and heading through line[1] hits an edge of rect. The ray parameter has no upper
        /// limit, so crossings beyond line[1] count too. A zero-length line has dx and dy both 0
        /// and returns false.
        /// </summary>
        private static bool IntersectsBounds(Vector22[] line, FloatRect2 rect)
        {
            float dx = line[1].X - line[0].X;
            float dy = line[1].Y - line[0].Y;
            if (dy != 0f)
            {
                if (CrossesHorizontalEdge(rect.Top, dx, dy, line, rect) || CrossesHorizontalEdge(rect.Bottom, dx, dy, line, rect))
                {
                    return true;
                }
            }
            if (dx != 0f)
            {
                if (CrossesVerticalEdge(rect.Left, dx, dy, line, rect) || CrossesVerticalEdge(rect.Right, dx, dy, line, rect))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// An edge is tested only when the start lies on or before it in the direction of travel,
        /// which keeps t non-negative. t then gives the X of the crossing, which must fall within
        /// Left..Right.
        /// </summary>
        private static bool CrossesHorizontalEdge(float edge, float dx, float dy, Vector22[] line, FloatRect2 rect)
        {
            if ((dy < 0f && line[0].Y >= edge) || (dy > 0f && line[0].Y <= edge))
            {
                float t = (edge - line[0].Y) / dy;
                float crossing = line[0].X + t * dx;
                if (IsBetween(rect.Left, crossing, rect.Right))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The same test for the Left or Right edge: it solves for Y and checks it against
        /// Top..Bottom.
        /// </summary>
        private static bool CrossesVerticalEdge(float edge, float dx, float dy, Vector22[] line, FloatRect2 rect)
        {
            if ((dx > 0f && line[0].X <= edge) || (dx < 0f && line[0].X >= edge))
            {
                float t = (edge - line[0].X) / dx;
                float crossing = line[0].Y + t * dy;
                if (IsBetween(rect.Top, crossing, rect.Bottom))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// An inclusive range check that also accepts a value just outside either end, within the
        /// small tolerance passed to NearlyEqual. This keeps crossings at a rect corner from being
        /// lost to rounding.
        /// </summary>
        private static bool IsBetween(float min, float value, float max)
        {
            if (value >= min || MathUtil2.NearlyEqual(min, value, 0.00024414062f))
            {
                if (value <= max)
                {
                    return true;
                }
                return MathUtil2.NearlyEqual(value, max, 0.00024414062f);
            }
            return false;
        }

        /// <summary>
        /// Applies the constructor's transformer to the integer pixel position, giving its position
        /// in geometry space.
        /// </summary>
        private Vector22 MapPixel(int x, int y)
        {
            Vector22 point = default(Vector22);
            transformer(matrix, x, y, ref point);
            return point;
        }

        private ShadeSample FindIntersection(Vector22 point, System.Collections.Generic.List<GradientSegment> segmentList)
        {
            // A pixel that maps exactly onto the primary point gives no direction, so no ray is
            // cast. The null result leads GenerateRow to the outer color.
            if (point == packet.GetPrimaryBuffer())
            {
                return null;
            }
            Vector22[] line = new Vector22[]
            {
                packet.GetPrimaryBuffer(),
                point
            };
            return FindFarthestIntersection(line, segmentList);
        }

        /// <summary>
        /// Tests the line against every segment whose bounds the ray can reach, and keeps the
        /// crossing with the largest second solver value. Line segments are solved from their
        /// stored path and the ray field; curves are solved from their points and the line array.
        /// When the packet has index colors, the kept sample's color is blended between the colors
        /// of the segment's start and end points, using the first solver value as the position.
        /// Otherwise the color is left unset.
        /// </summary>
        private ShadeSample FindFarthestIntersection(Vector22[] line, System.Collections.Generic.List<GradientSegment> segmentList)
        {
            if (segmentList == null)
            {
                return null;
            }
            ShadeSample result = null;
            CurveIntersectionSolver solver = new CurveIntersectionSolver(false);
            foreach (GradientSegment segment in segmentList)
            {
                if (!IntersectsBounds(line, segment.Bounds))
                {
                    continue;
                }
                int count = 0;
                Vector22 endPoint = default(Vector22);
                switch (segment.GetKind())
                {
                    case SegmentKind.Line:
                        count = solver.SolveLines(segment.GetPath(), ray);
                        endPoint = segment.GetPoints()[1];
                        break;
                    case SegmentKind.Quadratic:
                        count = solver.SolveCurveCurve(segment.GetPoints(), line);
                        endPoint = segment.GetPoints()[2];
                        break;
                    case SegmentKind.Cubic:
                        count = solver.SolveSplineCurve(segment.GetPoints(), line);
                        endPoint = segment.GetPoints()[3];
                        break;
                }
                for (int i = 0; i < count; i++)
                {
                    double distance = solver.GetSecondValue(i);
                    if (result == null || distance > result.GetDistance())
                    {
                        if (result == null)
                        {
                            result = new ShadeSample();
                        }
                        result.SetDistance(distance);
                        if (packet.GetIndexBytes() != null)
                        {
                            result.SetColor(InterpolateStops(segment.GetPoints()[0], endPoint, solver.GetFirstValue(i)));
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Runs each outer segment through a CurveIntersector built from the primary and secondary
        /// points. Among segments that report exactly one hit, it keeps the smallest second result.
        /// Segments with zero or several hits are ignored, and the method returns null when none
        /// qualifies.
        /// </summary>
        private ShadeSample FindNearestInnerIntersection(Vector22 point)
        {
            if (segments == null)
            {
                return null;
            }
            ShadeSample result = null;
            CurveIntersector intersector = new CurveIntersector(packet.GetPrimaryBuffer(), packet.GetSecondaryBuffer());
            foreach (GradientSegment segment in segments)
            {
                int count = 0;
                switch (segment.GetKind())
                {
                    case SegmentKind.Line:
                        count = intersector.IntersectSegments(segment.GetPoints(), point);
                        break;
                    case SegmentKind.Quadratic:
                        count = intersector.IntersectTriangle(segment.GetPoints(), point);
                        break;
                    case SegmentKind.Cubic:
                        count = intersector.IntersectQuad(segment.GetPoints(), point);
                        break;
                }
                if (count == 1)
                {
                    double distance = intersector.GetSecondResult(0);
                    if (result == null || distance < result.GetDistance())
                    {
                        if (result == null)
                        {
                            result = new ShadeSample();
                        }
                        result.SetDistance(distance);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Walks the same geometry as BuildSegments and gives the start point of each line,
        /// quadratic or cubic segment the next index color in order. This includes zero-size
        /// segments that BuildSegments drops.
        /// </summary>
        private void CollectColorStops()
        {
            colorStops = new System.Collections.Generic.List<ColorStop>();
            PathGeometry2.CurveWalker walker = new PathGeometry2.CurveWalker(packet.GetGeometry(), true);
            Vector22[] points = new Vector22[4];
            SegmentKind kind;
            while ((kind = walker.Next(points, false)) != SegmentKind.End)
            {
                if (kind == SegmentKind.Line || kind == SegmentKind.Quadratic || kind == SegmentKind.Cubic)
                {
                    AddColorStop(points[0]);
                }
            }
        }

        private void AddColorStop(Vector22 point)
        {
            // Stops once every index color is used. For example, with 3 colors and 5 segments,
            // only the first 3 start points get a stop.
            if (packet.GetIndexBytes() == null || packet.GetIndexBytes().Length <= colorStops.Count)
            {
                return;
            }
            ColorStop stop = new ColorStop();
            stop.SetPoint(point);
            stop.SetColor(packet.GetIndexBytes()[colorStops.Count]);
            colorStops.Add(stop);
        }

        /// <summary>
        /// Returns the color of an exact segment end point. A single index color is used
        /// everywhere, and a point with no stop falls back to the first color. It is reached only
        /// when index colors exist.
        /// </summary>
        private Color3 FindColor(Vector22 point)
        {
            if (packet.GetIndexBytes().Length == 1)
            {
                return packet.GetIndexBytes()[0];
            }
            foreach (ColorStop stop in colorStops)
            {
                if (stop.GetPoint() != point)
                {
                    continue;
                }
                return stop.GetColor();
            }
            return packet.GetIndexBytes()[0];
        }

        /// <summary>
        /// Converts the color and multiplies it by opacityColor, which carries the paint alpha, so
        /// every color used for output has the paint opacity applied.
        /// </summary>
        private FloatColor ToFloatColor(Color3 color)
        {
            return new FloatColor(color, !uniformAlpha) * opacityColor;
        }

        private int Interpolate(float position, FloatColor color)
        {
            // When both vertex colors and weights are present, the position is reversed and looked
            // up in the table. Otherwise the header color sits at 0 and the given edge color at 1,
            // and the blend is packed as an ARGB int.
            if (packet.GetVertexBytes() != null && packet.GetWeights() != null)
            {
                return InterpolateTable(1f - position);
            }
            LinearMapping mapping = new LinearMapping(ToFloatColor(packet.GetHeaderByte()), 0f, color, 1f);
            return (mapping.GetIntercept() + mapping.GetSlope() * position).ToArgbInt(false);
        }

        /// <summary>
        /// The color used when the ray tests yield no blend position: the last vertex color when a
        /// table exists, otherwise the header color.
        /// </summary>
        private int GetOuterColor()
        {
            if (packet.GetVertexBytes() != null && packet.GetWeights() != null)
            {
                return ToFloatColor(packet.GetVertexBytes()[packet.GetVertexBytes().Length - 1]).ToArgbInt(false);
            }
            return ToFloatColor(packet.GetHeaderByte()).ToArgbInt(false);
        }

        /// <summary>
        /// Finds the first pair of adjacent weights that brackets position and blends their vertex
        /// colors linearly. A position outside every pair gives 0. Example: with weights 0, 0.5, 1,
        /// position 0.75 falls in the second pair, halfway between the second and third colors.
        /// </summary>
        private int InterpolateTable(float position)
        {
            for (int i = 1; i < packet.GetVertexBytes().Length; i++)
            {
                if (position >= packet.GetWeights()[i - 1] && position <= packet.GetWeights()[i])
                {
                    LinearMapping mapping = new LinearMapping(ToFloatColor(packet.GetVertexBytes()[i - 1]), packet.GetWeights()[i - 1], ToFloatColor(packet.GetVertexBytes()[i]), packet.GetWeights()[i]);
                    return (mapping.GetIntercept() + mapping.GetSlope() * position).ToArgbInt(false);
                }
            }
            return 0;
        }

        private FloatColor InterpolateStops(Vector22 start, Vector22 end, double position)
        {
            // Position 0 gives the start point's color and 1 gives the end point's color, both
            // with the paint opacity applied.
            LinearMapping mapping = new LinearMapping(ToFloatColor(FindColor(start)), 0f, ToFloatColor(FindColor(end)), 1f);
            return mapping.GetIntercept() + mapping.GetSlope() * (float)position;
        }

        private void BuildScaledSegments()
        {
            // A secondary point of (0, 0) means no inner outline. scaledSegments then stays null,
            // and GenerateRow uses the 1 / distance blend instead.
            if (packet.GetSecondaryBuffer().X == 0f && packet.GetSecondaryBuffer().Y == 0f)
            {
                return;
            }
            if (segments == null)
            {
                return;
            }
            // Combines a translation by the negated primary point, a scale by the secondary
            // point's X and Y, and a post-translation back by the primary point.
            AffineMatrix3 scaling = new AffineMatrix3();
            scaling.Translate(-packet.GetPrimaryBuffer().X, -packet.GetPrimaryBuffer().Y);
            scaling.Scale(packet.GetSecondaryBuffer().X, packet.GetSecondaryBuffer().Y);
            scaling.PostTranslate(packet.GetPrimaryBuffer().X, packet.GetPrimaryBuffer().Y);
            scaledSegments = new System.Collections.Generic.List<GradientSegment>();
            foreach (GradientSegment source in segments)
            {
                // Each segment is copied so the scaling leaves the outer list untouched.
                // ComputeBounds then refreshes the copy's bounds and, for lines, the path the line
                // solver reads.
                GradientSegment copy = new GradientSegment();
                copy.SetKind(source.GetKind());
                copy.SetPoints(new Vector22[source.GetPoints().Length]);
                System.Array.Copy(source.GetPoints(), copy.GetPoints(), copy.GetPoints().Length);
                scaling.TransformPoints(copy.GetPoints(), copy.GetPoints().Length);
                copy.ComputeBounds();
                scaledSegments.Add(copy);
            }
        }

        private void BuildSegments()
        {
            segments = new System.Collections.Generic.List<GradientSegment>();
            PathGeometry2.CurveWalker walker = new PathGeometry2.CurveWalker(packet.GetGeometry(), true);
            Vector22[] points = new Vector22[4];
            SegmentKind kind;
            while ((kind = walker.Next(points, false)) != SegmentKind.End)
            {
                GradientSegment segment = new GradientSegment();
                segment.SetKind(kind);
                switch (kind)
                {
                    case SegmentKind.Line:
                        segment.SetPoints(new Vector22[]
                        {
                            points[0],
                            points[1]
                        });
                        break;
                    case SegmentKind.Quadratic:
                        segment.SetPoints(new Vector22[]
                        {
                            points[0],
                            points[1],
                            points[2]
                        });
                        break;
                    case SegmentKind.Cubic:
                        segment.SetPoints(new Vector22[]
                        {
                            points[0],
                            points[1],
                            points[2],
                            points[3]
                        });
                        break;
                    default:
                        // This continue resumes the while loop, so any other kind returned by the
                        // walker adds no segment.
                        continue;
                }
                segment.ComputeBounds();
                // A segment whose points all coincide has zero width and height and is dropped. A
                // purely horizontal or vertical line is kept.
                if (segment.Bounds.Width() != 0f || segment.Bounds.Height() != 0f)
                {
                    segments.Add(segment);
                }
            }
            // Outlines that enclose no area turn off the fill: no segments, a single line, or two
            // lines that retrace one edge (each starts where the other ends). Null segments make
            // GenerateRow write 0 for every pixel and make BuildScaledSegments return at once.
            if (segments.Count == 0 || (segments.Count == 1 && segments[0].GetKind() == SegmentKind.Line) || (segments.Count == 2 && segments[0].GetKind() == SegmentKind.Line && segments[1].GetKind() == SegmentKind.Line && segments[0].GetPoints()[0] == segments[1].GetPoints()[1] && segments[0].GetPoints()[1] == segments[1].GetPoints()[0]))
            {
                segments = null;
            }
        }

        /// <summary>
        /// Pairs a segment start point with its index color. FindColor matches stops by exact point
        /// equality.
        /// </summary>
        internal sealed class ColorStop
        {
            private Vector22 point;
            private Color3 color;

            public Vector22 GetPoint()
            {
                return point;
            }

            public void SetPoint(Vector22 value)
            {
                point = value;
            }

            public Color3 GetColor()
            {
                return color;
            }

            public void SetColor(Color3 value)
            {
                color = value;
            }
        }

        internal sealed class GradientSegment
        {
            private SegmentKind kind;
            private Vector22[] points;
            /// <summary>
            /// edge bounds.
            /// </summary>
            public FloatRect2 Bounds;
            private LineSegment2 path;

            public SegmentKind GetKind()
            {
                return kind;
            }

            public void SetKind(SegmentKind value)
            {
                kind = value;
            }

            public Vector22[] GetPoints()
            {
                return points;
            }

            public void SetPoints(Vector22[] value)
            {
                points = value;
            }

            public LineSegment2 GetPath()
            {
                return path;
            }

            public void SetPath(LineSegment2 value)
            {
                path = value;
            }

            /// <summary>
            /// Takes the box around all control points, which for a Bezier segment also contains
            /// the curve itself. Line segments also get their path created once and reset from the
            /// points, because the line solver reads the path, not the points.
            /// </summary>
            public void ComputeBounds()
            {
                float x = GetPoints()[0].X;
                Bounds.Right = x;
                Bounds.Left = x;
                float y = GetPoints()[0].Y;
                Bounds.Bottom = y;
                Bounds.Top = y;
                for (int i = 1; i < GetPoints().Length; i++)
                {
                    Bounds.Left = System.Math.Min(Bounds.Left, GetPoints()[i].X);
                    Bounds.Top = System.Math.Min(Bounds.Top, GetPoints()[i].Y);
                    Bounds.Right = System.Math.Max(Bounds.Right, GetPoints()[i].X);
                    Bounds.Bottom = System.Math.Max(Bounds.Bottom, GetPoints()[i].Y);
                }
                if (GetKind() == SegmentKind.Line)
                {
                    if (GetPath() == null)
                    {
                        SetPath(new LineSegment2());
                    }
                    GetPath().Transform(GetPoints());
                }
            }
        }

        /// <summary>
        /// Result of a ray test. distance is the solver position used for the blend, and color is
        /// the edge color at the crossing.
        /// </summary>
        internal sealed class ShadeSample
        {
            private double distance;
            private FloatColor color;

            public double GetDistance()
            {
                return distance;
            }

            public void SetDistance(double value)
            {
                distance = value;
            }

            public FloatColor GetColor()
            {
                return color;
            }

            public void SetColor(FloatColor value)
            {
                color = value;
            }
        }
    }
}
