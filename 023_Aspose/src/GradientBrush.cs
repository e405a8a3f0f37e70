/// <summary>
/// Paints a gradient into rows of packed int pixels, shaped by the outline that
/// GradientKind.PathReader reads from parameters.d(). GradientBrush only holds the parameters and
/// hands them to a new GradientContext. That constructor splits the outline into line, quadratic
/// and cubic segments and pairs command start points with mvg() colors. When v() is nonzero it also
/// builds a second segment list transformed around mvf(). FillSpan maps each pixel through the
/// brush transform and folds it into the outline bounds by the spread settings. It then casts a ray
/// from mvf() through the pixel and turns the largest segment hit into a color from stop tables or
/// markers.
/// </summary>
internal sealed class GradientBrush : Brush2 {
    private GradientParams parameters;
    public GradientBrush(GradientParams parameters, LayerState state = null) : base(state) {
        this.parameters = parameters;
    }
    /// <summary>
    /// Each call builds a fresh context with its own probe and segment lists, so contexts share no
    /// mutable state.
    /// </summary>
    protected override Brush2.abt CreateContext(Brush2.v context) {
        return new GradientBrush.GradientContext(this, context);
    }
    internal sealed class GradientContext : Brush2.abt {
        private GradientParams parameters;
        private AUn output;
        /// <summary>
        /// Set to true in the constructor and never changed; ToColor passes its negation, and the
        /// opacity form depends on it.
        /// </summary>
        private bool premultiplied;
        private ColorVector opacity;
        private LayerState transform;
        /// <summary>
        /// Start points of drawing commands, paired with mvg() colors in command order; read only
        /// by GetMarkerColor.
        /// </summary>
        private System.Collections.Generic.List<GradientBrush.GradientContext.Marker> markers;
        /// <summary>
        /// Null when the outline yields no usable segments, a lone line, or a line traced back over
        /// itself; FillSpan then writes 0 for every pixel.
        /// </summary>
        private System.Collections.Generic.List<GradientBrush.GradientContext.Segment> segments;
        /// <summary>
        /// Copies of segments passed through the transform built around mvf() and v(); stays null
        /// when v() is (0, 0) or segments is null.
        /// </summary>
        private System.Collections.Generic.List<GradientBrush.GradientContext.Segment> scaledSegments;
        /// <summary>
        /// Limits for ApplySpread's folding and for the GradientKind.d test in FillSpan.
        /// </summary>
        private BoundingBox pathBounds;
        private LayerState.aes mapPoint;
        /// <summary>
        /// efm[0] holds mvf() for the context's lifetime; FillSpan writes the current point into
        /// efm[1] before each FindHit, and line segments are solved against this view.
        /// </summary>
        private SegmentView probe;
        public GradientContext(GradientBrush brush, Brush2.v context) : base(brush, context) {
            parameters = brush.parameters;
            output = default(AUn);
            premultiplied = true;
            // Scales mgm() by 0.003921569, so 255 becomes about 1.0 and 0 stays 0.
            float alpha = context.bjm.mgm() * 0.003921569f;
            // premultiplied was just set to true, so the single-argument ColorVector form is the
            // one used here.
            this.opacity = premultiplied ? new ColorVector(alpha) : new ColorVector(1f, 1f, 1f, alpha);
            this.transform = new LayerState();
            brush.d(context, this.transform);
            // Taken after brush.d has been given transform; MapPixel invokes this delegate
            // together with that same transform.
            this.mapPoint = this.transform.iza();
            this.pathBounds = parameters.d().jnu();
            this.probe = new SegmentView();
            this.probe.efm[0].d(parameters.mvf());
            // BuildScaledSegments has to come after BuildSegments, since it copies segments and
            // returns early while segments is null.
            this.BuildSegments();
            this.CollectMarkers();
            this.BuildScaledSegments();
        }
        /// <summary>
        /// output is assigned only in the constructor, to default(AUn), so this always returns that
        /// value.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public override AUn Output() {
            return output;
        }
        /// <summary>
        /// Writes count values into buffer from offset, one per pixel starting at (x, y) and moving
        /// right; a count of zero or less writes nothing.
        /// </summary>
        public override void FillSpan(int x, int y, int[] buffer, int offset, int count) {
            PointValue point;
            GradientBrush.GradientContext.ColorSample hit;
            int color;
            int index = offset;
            int px = x;
            while (count > 0) {
                // Each pixel starts as 0 and keeps it unless a branch below assigns a color.
                color = 0;
                if (this.segments != null) {
                    point = this.MapPixel(px, y);
                    // Each axis folds separately: gwe into coc..coe by mvj(), and gwf into cod..n
                    // by mvl().
                    point.gwe = ApplySpread(point.gwe, this.pathBounds.coc, this.pathBounds.coe, parameters.mvj());
                    point.gwf = ApplySpread(point.gwf, this.pathBounds.cod, this.pathBounds.n, parameters.mvl());
                    // Points failing this test against the bounds keep the color 0.
                    if (GradientKind.d(this.pathBounds, point.gwe, point.gwf)) {
                        // Must happen before FindHit, because line segments are solved against
                        // probe rather than the ray array.
                        this.probe.efm[1].d(point);
                        hit = this.FindHit(point, this.segments);
                        // No hit, or a value of 0 or less, gives the edge color; a value strictly
                        // between 0 and 1 leaves the pixel at 0.
                        if (hit == null || hit.GetValue() <= 0d) {
                            color = GetEdgeColor();
                        } else if (hit.GetValue() >= 1d) {
                            // With scaled segments, a pixel whose ray also gives a value of 1 or
                            // more against them gets the edge color; otherwise it is shaded by the
                            // nearest focus hit, or 0 if there is none.
                            if (this.scaledSegments != null) {
                                if (this.FindHit(point, this.scaledSegments).GetValue() >= 1d) {
                                    color = GetEdgeColor();
                                } else {
                                    GradientBrush.GradientContext.ColorSample focusHit = this.FindFocusHit(point);
                                    color = focusHit != null ? this.Blend((float)focusHit.GetValue(), hit.GetColor()) : 0;
                                }
                            } else {
                                // The blend position is the reciprocal of the hit value: a value
                                // of 4 gives 0.25, and exactly 1 gives 1.
                                color = this.Blend((float)(1d / hit.GetValue()), hit.GetColor());
                            }
                        }
                    }
                }
                buffer[index] = color;
                count--;
                index++;
                px++;
            }
        }
        /// <summary>
        /// Repeat and Mirror fold value into min..max, and any other spread returns it unchanged.
        /// Example with min 0, max 10 and value 13: Repeat gives 3, while Mirror wraps into 0..20
        /// to keep 13, then reflects it to 7.
        /// </summary>
        private static float ApplySpread(float value, float min, float max, SpreadMethod spread) {
            if (spread == SpreadMethod.Repeat) {
                return Wrap(value, min, max);
            }
            if (spread == SpreadMethod.Mirror) {
                value = Wrap(value, min, max + (max - min));
                if (value >= max) {
                    value = max - (value - max);
                }
                return value;
            }
            return value;
        }
        /// <summary>
        /// Shifts value by whole multiples of max - min into the half-open range [min, max). With
        /// 0..10, 13 loses floor(3/10)+1 = 1 range to become 3, 10 becomes 0, and -3 gains
        /// ceiling(3/10) = 1 range to become 7.
        /// </summary>
        private static float Wrap(float value, float min, float max) {
            float range = max - min;
            if (value >= max) {
                value -= ((float)System.Math.Floor((value - max) / range) + 1f) * range;
            } else if (value < min) {
                value += (float)System.Math.Ceiling((min - value) / range) * range;
            }
            return value;
        }
        /// <summary>
        /// Tests the ray from ray[0] toward ray[1] against the box edges. t is not capped at 1, so
        /// crossings beyond ray[1] also count, but only edges at or ahead of ray[0] in the
        /// direction of travel are checked.
        /// </summary>
        private static bool Intersects(PointValue[] ray, BoundingBox box) {
            float dx = ray[1].gwe - ray[0].gwe;
            float dy = ray[1].gwf - ray[0].gwf;
            // A ray with no change in gwf can never reach the cod or n edges, and skipping it also
            // avoids dividing by zero.
            if (dy != 0f) {
                if (CrossesHorizontal(box.cod, dx, dy, ray, box) || CrossesHorizontal(box.n, dx, dy, ray, box)) {
                    return true;
                }
            }
            if (dx != 0f) {
                if (CrossesVertical(box.coc, dx, dy, ray, box) || CrossesVertical(box.coe, dx, dy, ray, box)) {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// The sign test keeps only an edge at or ahead of ray[0]; t gives where the ray reaches
        /// that gwf, and the gwe there must lie within coc..coe.
        /// </summary>
        private static bool CrossesHorizontal(float edge, float dx, float dy, PointValue[] ray, BoundingBox box) {
            if (dy < 0f && ray[0].gwf >= edge || dy > 0f && ray[0].gwf <= edge) {
                float t = (edge - ray[0].gwf) / dy;
                float cross = ray[0].gwe + t * dx;
                if (IsBetween(box.coc, cross, box.coe)) {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Mirrors CrossesHorizontal with the axes swapped: the crossing's gwf must fall within
        /// cod..n.
        /// </summary>
        private static bool CrossesVertical(float edge, float dx, float dy, PointValue[] ray, BoundingBox box) {
            if (dx > 0f && ray[0].gwe <= edge || dx < 0f && ray[0].gwe >= edge) {
                float t = (edge - ray[0].gwe) / dx;
                float cross = ray[0].gwf + t * dy;
                if (IsBetween(box.cod, cross, box.n)) {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Inclusive range test where either end may instead be satisfied by FilterTable.kwu with
        /// 0.00024414062 as its third argument.
        /// </summary>
        private static bool IsBetween(float min, float value, float max) {
            return (value >= min || FilterTable.kwu(min, value, 0.00024414062f)) && (value <= max || FilterTable.kwu(value, max, 0.00024414062f));
        }
        private PointValue MapPixel(int x, int y) {
            PointValue point;
            point = default(PointValue);
            // The delegate writes the mapped position into point by ref; point starts as default.
            this.mapPoint.Invoke(this.transform, x, y, ref point);
            return point;
        }
        /// <summary>
        /// Returns null when point equals mvf(), since a ray from mvf() to itself has no direction.
        /// </summary>
        private GradientBrush.GradientContext.ColorSample FindHit(PointValue point, System.Collections.Generic.List<GradientBrush.GradientContext.Segment> list) {
            if (point == parameters.mvf()) {
                return null;
            }
            PointValue[] ray = new PointValue[]{parameters.mvf(), point};
            return this.FindHitAlongRay(ray, list);
        }
        /// <summary>
        /// Keeps the largest solver value over every hit of every segment whose bounds the ray
        /// crosses, and colors it from the segment's start and end markers. Returns null when list
        /// is null or nothing is hit.
        /// </summary>
        private GradientBrush.GradientContext.ColorSample FindHitAlongRay(PointValue[] ray, System.Collections.Generic.List<GradientBrush.GradientContext.Segment> list) {
            if (list == null) {
                return null;
            }
            GradientBrush.GradientContext.ColorSample best = null;
            // One solver per call; the hit value is read with iwy and the blend fraction with v,
            // both for the same index.
            KUz solver = new KUz(false);
            int i, hits;
            PointValue end;
            double value;
            foreach (GradientBrush.GradientContext.Segment segment in list) {
                // Segments whose box the ray never crosses are not solved.
                if (Intersects(ray, segment.bounds)) {
                    hits = 0;
                    end = default(PointValue);
                    switch (segment.GetKind()) {
                    case NodeFlags.Line:
                        // Lines use their stored stops and the shared probe instead of ray, so
                        // probe.efm[1] must already hold the current point.
                        hits = solver.d(segment.GetStops(), this.probe);
                        end = segment.GetPoints()[1];
                        break;
                    case NodeFlags.Quadratic:
                        hits = solver.v(segment.GetPoints(), ray);
                        end = segment.GetPoints()[2];
                        break;
                    case NodeFlags.Cubic:
                        hits = solver.c(segment.GetPoints(), ray);
                        end = segment.GetPoints()[3];
                        break;
                    }
                    for (i = 0; i < hits; i++) {
                        value = solver.iwy(i);
                        // Only a strictly larger value replaces best, so on ties the earlier
                        // segment in list order wins.
                        if (best == null || value > best.GetValue()) {
                            if (best == null) {
                                best = new GradientBrush.GradientContext.ColorSample();
                            }
                            best.SetValue(value);
                            // Without mvg() colors the sample's color is never set, and only its
                            // value is used.
                            if (parameters.mvg() != null) {
                                best.SetColor(this.BlendAlong(segment.GetPoints()[0], end, solver.v(i)));
                            }
                        }
                    }
                }
            }
            return best;
        }
        /// <summary>
        /// Uses an XUn solver built from mvf() and v(). Only segments giving exactly one hit count,
        /// segments with zero or several are skipped, and the smallest value is returned, or null
        /// if none.
        /// </summary>
        private GradientBrush.GradientContext.ColorSample FindFocusHit(PointValue point) {
            if (this.segments == null) {
                return null;
            }
            GradientBrush.GradientContext.ColorSample nearest = null;
            XUn solver = new XUn(parameters.mvf(), parameters.v());
            int hits;
            double value;
            foreach (GradientBrush.GradientContext.Segment segment in this.segments) {
                hits = 0;
                switch (segment.GetKind()) {
                case NodeFlags.Line:
                    hits = solver.d(segment.GetPoints(), point);
                    break;
                case NodeFlags.Quadratic:
                    hits = solver.v(segment.GetPoints(), point);
                    break;
                case NodeFlags.Cubic:
                    hits = solver.c(segment.GetPoints(), point);
                    break;
                }
                if (hits == 1) {
                    value = solver.v(0);
                    if (nearest == null || value < nearest.GetValue()) {
                        if (nearest == null) {
                            nearest = new GradientBrush.GradientContext.ColorSample();
                        }
                        nearest.SetValue(value);
                    }
                }
            }
            return nearest;
        }
        /// <summary>
        /// Reads the outline a second time and records the start point of every line, quadratic and
        /// cubic command, including ones BuildSegments drops, so colors follow command order.
        /// </summary>
        private void CollectMarkers() {
            this.markers = new System.Collections.Generic.List<GradientBrush.GradientContext.Marker>();
            GradientKind.PathReader reader = new GradientKind.PathReader(parameters.d(), true);
            PointValue[] points = new PointValue[4];
            NodeFlags kind;
            while ((kind = reader.d(points, false)) != NodeFlags.End) {
                if (kind == NodeFlags.Line || kind == NodeFlags.Quadratic || kind == NodeFlags.Cubic) {
                    AddMarker(points[0]);
                }
            }
        }
        private void AddMarker(PointValue point) {
            // Stops adding once every mvg() color is used, so the k-th command start gets
            // mvg()[k]; with three colors, a fourth command gets no marker.
            if (parameters.mvg() == null || parameters.mvg().Length <= this.markers.Count) {
                return;
            }
            GradientBrush.GradientContext.Marker marker = new GradientBrush.GradientContext.Marker();
            marker.SetPoint(point);
            marker.SetColor(parameters.mvg()[this.markers.Count]);
            this.markers.Add(marker);
        }
        /// <summary>
        /// Looks markers up by exact point equality; the first match wins, and an unmatched point
        /// falls back to mvg()[0]. Only reached when mvg() is non-null.
        /// </summary>
        private Channel GetMarkerColor(PointValue point) {
            // A single color applies everywhere, so the search is skipped.
            if (parameters.mvg().Length == 1) {
                return parameters.mvg()[0];
            }
            foreach (GradientBrush.GradientContext.Marker marker in this.markers) {
                if (marker.GetPoint() == point) {
                    return marker.GetColor();
                }
            }
            return parameters.mvg()[0];
        }
        /// <summary>
        /// Converts the channel with the negated premultiplied flag, then multiplies by the context
        /// opacity.
        /// </summary>
        private ColorVector ToColor(Channel channel) {
            return new ColorVector(channel, !premultiplied) * this.opacity;
        }
        /// <summary>
        /// Uses the mvk() and mvi() tables when both exist, reversing position so 1 maps to
        /// Interpolate(0). Otherwise it evaluates a stop running from mvh() at 0 to edgeColor at 1.
        /// </summary>
        private int Blend(float position, ColorVector edgeColor) {
            if (parameters.mvk() != null && parameters.mvi() != null) {
                return this.Interpolate(1f - position);
            }
            GradientStop stop = new GradientStop(this.ToColor(parameters.mvh()), 0f, edgeColor, 1f);
            return (stop.d() + stop.v() * position).d(false);
        }
        /// <summary>
        /// Uses the same sources as Blend: the last mvk() color when both tables exist, else mvh().
        /// </summary>
        private int GetEdgeColor() {
            if (parameters.mvk() != null && parameters.mvi() != null) {
                return this.ToColor(parameters.mvk()[parameters.mvk().Length - 1]).d(false);
            }
            return this.ToColor(parameters.mvh()).d(false);
        }
        /// <summary>
        /// Finds the first neighbouring pair in mvi() enclosing position and blends their mvk()
        /// colors. For example, with mvi() = {0, 0.4, 1}, 0.6 uses colors 1 and 2. A position
        /// outside every pair returns 0.
        /// </summary>
        private int Interpolate(float position) {
            for (int i = 1; i < parameters.mvk().Length; i++) {
                if (position >= parameters.mvi()[i - 1] && position <= parameters.mvi()[i]) {
                    GradientStop stop = new GradientStop(this.ToColor(parameters.mvk()[i - 1]), parameters.mvi()[i - 1], this.ToColor(parameters.mvk()[i]), parameters.mvi()[i]);
                    return (stop.d() + stop.v() * position).d(false);
                }
            }
            return 0;
        }
        /// <summary>
        /// Builds a stop from the start marker's color at 0 to the end marker's color at 1 and
        /// evaluates it at position.
        /// </summary>
        private ColorVector BlendAlong(PointValue start, PointValue end, double position) {
            GradientStop stop = new GradientStop(this.ToColor(GetMarkerColor(start)), 0f, this.ToColor(GetMarkerColor(end)), 1f);
            return stop.d() + stop.v() * (float)position;
        }
        /// <summary>
        /// Leaving scaledSegments null makes FillSpan use the reciprocal blend for values of 1 or
        /// more.
        /// </summary>
        private void BuildScaledSegments() {
            if (parameters.v().gwe == 0f && parameters.v().gwf == 0f) {
                return;
            }
            if (this.segments == null) {
                return;
            }
            // The three calls take the negated mvf() coordinates, then v(), then mvf(); each
            // copy's points then pass through scale.d.
            LayerState scale = new LayerState();
            scale.d(-parameters.mvf().gwe, -parameters.mvf().gwf);
            scale.b(parameters.v().gwe, parameters.v().gwf);
            scale.B(parameters.mvf().gwe, parameters.mvf().gwf);
            this.scaledSegments = new System.Collections.Generic.List<GradientBrush.GradientContext.Segment>();
            foreach (GradientBrush.GradientContext.Segment segment in this.segments) {
                GradientBrush.GradientContext.Segment copy = new GradientBrush.GradientContext.Segment();
                copy.SetKind(segment.GetKind());
                copy.SetPoints(new PointValue[segment.GetPoints().Length]);
                System.Array.Copy(segment.GetPoints(), copy.GetPoints(), copy.GetPoints().Length);
                scale.d(copy.GetPoints(), copy.GetPoints().Length);
                // Bounds are recomputed because the points have moved, and line copies get a new
                // stops view of their own.
                copy.ComputeBounds();
                this.scaledSegments.Add(copy);
            }
        }
        /// <summary>
        /// Turns each line, quadratic and cubic command into a Segment, skipping any whose bounds
        /// give 0 for both c() and t(); other commands are ignored.
        /// </summary>
        private void BuildSegments() {
            this.segments = new System.Collections.Generic.List<GradientBrush.GradientContext.Segment>();
            GradientKind.PathReader reader = new GradientKind.PathReader(parameters.d(), true);
            PointValue[] points = new PointValue[4];
            GradientBrush.GradientContext.Segment segment;
            NodeFlags kind;
            // points is reused for every command, so each Segment gets a new array holding just
            // the points its kind uses.
            while ((kind = reader.d(points, false)) != NodeFlags.End) {
                segment = new GradientBrush.GradientContext.Segment();
                segment.SetKind(kind);
                switch (kind) {
                case NodeFlags.Line:
                    segment.SetPoints(new PointValue[]{points[0], points[1]});
                    segment.ComputeBounds();
                    if (segment.bounds.c() != 0f || segment.bounds.t() != 0f) {
                        this.segments.Add(segment);
                    }
                    break;
                case NodeFlags.Quadratic:
                    segment.SetPoints(new PointValue[]{points[0], points[1], points[2]});
                    segment.ComputeBounds();
                    if (segment.bounds.c() != 0f || segment.bounds.t() != 0f) {
                        this.segments.Add(segment);
                    }
                    break;
                case NodeFlags.Cubic:
                    segment.SetPoints(new PointValue[]{points[0], points[1], points[2], points[3]});
                    segment.ComputeBounds();
                    if (segment.bounds.c() != 0f || segment.bounds.t() != 0f) {
                        this.segments.Add(segment);
                    }
                    break;
                }
            }
            // Nulls the list when it is empty, a lone line, or two lines where the second runs
            // from the first's end back to its start; FillSpan then writes 0 for every pixel.
            if (this.segments.Count == 0 || (this.segments.Count == 1 && this.segments[0].GetKind() == NodeFlags.Line || this.segments.Count == 2 && this.segments[0].GetKind() == NodeFlags.Line && this.segments[1].GetKind() == NodeFlags.Line && this.segments[0].GetPoints()[0] == this.segments[1].GetPoints()[1] && this.segments[0].GetPoints()[1] == this.segments[1].GetPoints()[0])) {
                this.segments = null;
            }
        }
        /// <summary>
        /// One drawing command: its kind, two to four points by kind, their box, and for lines a
        /// SegmentView filled from those points.
        /// </summary>
        private sealed class Segment {
            private NodeFlags kind;
            private PointValue[] points;
            public BoundingBox bounds;
            private SegmentView stops;
            public Segment() {
            }
            public NodeFlags GetKind() {
                return kind;
            }
            public void SetKind(NodeFlags value) {
                kind = value;
            }
            public PointValue[] GetPoints() {
                return this.points;
            }
            public void SetPoints(PointValue[] value) {
                this.points = value;
            }
            public SegmentView GetStops() {
                return this.stops;
            }
            public void SetStops(SegmentView value) {
                this.stops = value;
            }
            /// <summary>
            /// Takes the min and max over every point, storing gwe limits in coc and coe and gwf
            /// limits in cod and n; lines reuse any existing stops object.
            /// </summary>
            public void ComputeBounds() {
                this.bounds.coc = this.bounds.coe = GetPoints()[0].gwe;
                this.bounds.cod = this.bounds.n = GetPoints()[0].gwf;
                for (int i = 1; i < GetPoints().Length; i++) {
                    this.bounds.coc = System.Math.Min(this.bounds.coc, GetPoints()[i].gwe);
                    this.bounds.cod = System.Math.Min(this.bounds.cod, GetPoints()[i].gwf);
                    this.bounds.coe = System.Math.Max(this.bounds.coe, GetPoints()[i].gwe);
                    this.bounds.n = System.Math.Max(this.bounds.n, GetPoints()[i].gwf);
                }
                if (this.GetKind() == NodeFlags.Line) {
                    if (GetStops() == null) {
                        this.SetStops(new SegmentView());
                    }
                    GetStops().d(GetPoints());
                }
            }
        }
        private sealed class Marker {
            private PointValue point;
            private Channel color;
            public Marker() {
            }
            public PointValue GetPoint() {
                return point;
            }
            public void SetPoint(PointValue value) {
                point = value;
            }
            public Channel GetColor() {
                return this.color;
            }
            public void SetColor(Channel value) {
                this.color = value;
            }
        }
        /// <summary>
        /// A mutable hit record reused while scanning segments: value holds the chosen solver
        /// result and color the blended marker color.
        /// </summary>
        private sealed class ColorSample {
            private double value;
            private ColorVector color;
            public ColorSample() {
            }
            public double GetValue() {
                return value;
            }
            public void SetValue(double value) {
                this.value = value;
            }
            public ColorVector GetColor() {
                return this.color;
            }
            public void SetColor(ColorVector value) {
                this.color = value;
            }
        }
    }
}
