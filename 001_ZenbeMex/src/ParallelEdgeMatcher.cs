/// <summary>
/// Finds box-like regions in a grid of edges. Each edge of one direction, within the length limits,
/// is paired with two crossing edges at its ends that share the same orientation. The candidate is
/// dropped if a closing edge already exists or a longer parallel edge starts there. BuildRegion
/// turns each candidate into bounds plus the edges lying inside it. CreateLayout keeps only regions
/// with inner edges and builds a ShapeLayout5, transposing coordinates for the vertical direction.
/// </summary>
internal sealed class ParallelEdgeMatcher : LineGroupingBase {
    internal ParallelEdgeMatcher(EdgeList firstEdges, EdgeList secondEdges, EntryInput input)
        : base(firstEdges, secondEdges, input) {
    }

    internal ShapeList2 MatchParallelEdges(bool horizontal, float minLength, float maxLength, float tolerance) {
        ShapeList2 result = new ShapeList2();
        EdgeList edges = horizontal ? bpqo() : bpqp();
        EdgeList crossEdges = horizontal ? bpqp() : bpqo();
        for (int i = 0; i < edges.Count; i++) {
            EntryNodeValue edge = edges[i];
            // Extent is emhd minus emhc. Both ends of the range are inclusive, so an edge exactly
            // minLength long is kept.
            if (edge.emhd() - edge.emhc() < minLength || edge.emhd() - edge.emhc() > maxLength) {
                continue;
            }
            bool startFlipped = false;
            // Cross edges must touch both ends of the edge at (emhb, emhc) and (emhb, emhd) within
            // tolerance, with the same flip flag at each end.
            EntryNodeValue startEdge = crossEdges.befp(new System.Drawing.PointF(edge.emhb(), edge.emhc()), tolerance, ref startFlipped);
            if (startEdge == null) {
                continue;
            }
            bool endFlipped = false;
            EntryNodeValue endEdge = crossEdges.befp(new System.Drawing.PointF(edge.emhb(), edge.emhd()), tolerance, ref endFlipped);
            if (endEdge == null || endFlipped != startFlipped) {
                continue;
            }
            // Takes the far point of each cross edge: emhd when flipped, emhc otherwise.
            System.Drawing.PointF startPoint = startFlipped ? new System.Drawing.PointF(startEdge.emhb(), startEdge.emhd()) : new System.Drawing.PointF(startEdge.emhb(), startEdge.emhc());
            System.Drawing.PointF endPoint = startFlipped ? new System.Drawing.PointF(endEdge.emhb(), endEdge.emhd()) : new System.Drawing.PointF(endEdge.emhb(), endEdge.emhc());
            bool closingFlipped = false;
            EntryNodeValue closingEdge = edges.befp(startPoint, tolerance, ref closingFlipped);
            // An edge at startPoint that ends near endPoint would close the shape, and a parallel
            // edge with a larger emhk than this one also disqualifies it. The check at endPoint
            // applies only the emhk rule.
            if (closingEdge != null && ((System.Math.Abs(endPoint.X - closingEdge.emhd()) <= tolerance && System.Math.Abs(endPoint.Y - closingEdge.emhb()) <= tolerance) || closingEdge.emhk() > edge.emhk())) {
                continue;
            }
            closingEdge = edges.befp(endPoint, tolerance, ref closingFlipped);
            if (closingEdge != null && closingEdge.emhk() > edge.emhk()) {
                continue;
            }
            // The two cross edges must be comparable: 10 and 20 give 0.5 and pass, 10 and 30 give
            // 0.33 and fail. A NaN ratio fails both comparisons and is skipped.
            float ratio = startEdge.emhk() / endEdge.emhk();
            if (!(ratio >= 0.4f && ratio <= 2.5f)) {
                continue;
            }
            CacheKeyTuple<System.Drawing.RectangleF, EdgeList, EdgeList> region = BuildRegion(startEdge, endEdge, edge, startPoint, endPoint, edges, crossEdges, tolerance);
            ShapeLayout5 layout = CreateLayout(region, horizontal, startFlipped, startEdge, endEdge, edge, tolerance);
            if (layout != null) {
                result.Add(layout);
            }
        }
        return result;
    }

    /// <summary>
    /// The vertical span runs from the edge to the far point of the cross edge with the larger
    /// emhk. The horizontal span runs from edge.emhc to endPoint.X. The two befp calls collect
    /// inner edges using windows taken from these bounds, shrunk by twice the tolerance along each
    /// list's own axis and widened by the tolerance at the sides.
    /// </summary>
    private static CacheKeyTuple<System.Drawing.RectangleF, EdgeList, EdgeList> BuildRegion(EntryNodeValue startEdge, EntryNodeValue endEdge, EntryNodeValue edge, System.Drawing.PointF startPoint, System.Drawing.PointF endPoint, EdgeList edges, EdgeList crossEdges, float tolerance) {
        float farSide = startEdge.emhk() > endEdge.emhk() ? startPoint.Y : endPoint.Y;
        float top = System.Math.Min(edge.emhb(), farSide);
        float bottom = System.Math.Max(edge.emhb(), farSide);
        System.Drawing.RectangleF bounds = System.Drawing.RectangleF.FromLTRB(edge.emhc(), top, endPoint.X, bottom);
        EdgeList inner = edges.befp(top + tolerance * 2, bottom - tolerance * 2, bounds.Left - tolerance, bounds.Left + tolerance, bounds.Right - tolerance, bounds.Right + tolerance, 0);
        EdgeList crossInner = crossEdges.befp(bounds.Left + tolerance * 2, bounds.Right - tolerance * 2, bounds.Top - tolerance, bounds.Top + tolerance, bounds.Bottom - tolerance, bounds.Bottom + tolerance, 0);
        return new CacheKeyTuple<System.Drawing.RectangleF, EdgeList, EdgeList>(bounds, inner, crossInner);
    }

    private ShapeLayout5 CreateLayout(CacheKeyTuple<System.Drawing.RectangleF, EdgeList, EdgeList> region, bool horizontal, bool flipped, EntryNodeValue startEdge, EntryNodeValue endEdge, EntryNodeValue edge, float tolerance) {
        System.Drawing.RectangleF bounds = region.brrk;
        EdgeList inner = region.brrl;
        EdgeList crossInner = region.brrm;
        // Mean emhe over the three frame edges and every inner edge. Frame values 1, 1, 1 with one
        // inner edge of 3 give 6 / 4 = 1.5.
        float average = startEdge.emhe() + endEdge.emhe() + edge.emhe();
        foreach (EntryNodeValue item in inner) {
            average += item.emhe();
        }
        foreach (EntryNodeValue item in crossInner) {
            average += item.emhe();
        }
        average /= 3 + inner.Count + crossInner.Count;
        // Regions with no inner edges, or with an almost zero mean, yield no layout.
        if ((inner.Count > 0 || crossInner.Count > 0) && average > 1e-10f) {
            // The edge fills the flipped slot or the straight slot depending on the cross edges'
            // orientation; the other slot stays null.
            EntryNodeValue flippedEdge = flipped ? edge : null;
            EntryNodeValue straightEdge = flipped ? null : edge;
            if (horizontal) {
                EdgeList lines = bpqo(bounds, tolerance, true);
                return new ShapeLayout5(startEdge, flippedEdge, endEdge, straightEdge, bounds, inner, crossInner, lines, float.NaN);
            }
            else {
                // For vertical matching, X and Y of the bounds are swapped and the inner lists
                // change places, so ShapeLayout5 always receives horizontal coordinates.
                System.Drawing.RectangleF rotated = System.Drawing.RectangleF.FromLTRB(bounds.Top, bounds.Left, bounds.Bottom, bounds.Right);
                EdgeList lines = bpqo(rotated, tolerance, true);
                return new ShapeLayout5(flippedEdge, startEdge, straightEdge, endEdge, rotated, crossInner, inner, lines, float.NaN);
            }
        }
        return null;
    }
}
