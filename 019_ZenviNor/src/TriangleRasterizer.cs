/*
 * Rasterizes point lists, line lists and strips, and triangle lists and strips onto a
 * RasterCanvas2, with an IEntityFactory turning source vertices into interpolants and finished
 * fragments into colors. A triangle goes from DrawTriangleList or DrawTriangleStrip to
 * DrawIndexedTriangle, which fetches three vertices and hands them to ClipAndDraw for six plane
 * flags in turn. Each surviving piece is projected by ProjectVertex, dropped when IsFrontFacing
 * returns true, then sorted by height and split into flat-top and flat-bottom halves for span
 * filling. Line primitives check the vertex count and pass index pairs to DrawLine; Line2 and its
 * LineWalker step pixels with Bresenham. Positions are ColorRgba values whose Red, Green, Blue and
 * Alpha act as x, y, z and w.
 */
using System;

/// <summary>
/// Rasterizes points, lines and triangles into a raster canvas.
/// </summary>
internal static partial class TriangleRasterizer<TVertex, TInterpolant>
    where TInterpolant : IPositioned<TInterpolant>
{
    /// <summary>
    /// Performs the perspective divide of a vertex and maps its position to the canvas.
    /// </summary>
    private static void ProjectVertex(RasterCanvas2 canvas, TInterpolant vertex,
        out TInterpolant projected, out ColorRgba screenPosition)
    {
        // The reciprocal of w is taken once and reused, so dividing by w becomes a multiply; for w
        // = 2 the factor is 0.5, and a clip-space x of 4 becomes 2 before the canvas transform.
        float inverseW = 1f / vertex.Position.Alpha;
        // The whole interpolant is passed to ScaleComponents with 1/w, not only its position, so
        // its attributes are divided the same way.
        projected = vertex.ScaleComponents(inverseW);
        ColorRgba position = projected.Position;
        screenPosition = ColorRgba.Transform(canvas.Transform, position);
        // Alpha is overwritten with 1/w after the transform, so each screen position carries the
        // reciprocal depth factor for later stages instead of the transformed w.
        screenPosition.Alpha = inverseW;
    }

    private static TInterpolant FetchVertex(RasterCanvas2 canvas, IEntityFactory<TVertex, TInterpolant> factory,
        IVertexSource<TVertex> source, int index)
    {
        TVertex vertex = source.GetVertex(index);
        return factory.Create(vertex);
    }

    /// <summary>
    /// Writes a single fragment when it lies inside the canvas and passes the depth test.
    /// </summary>
    private static void PlotFragment(RasterCanvas2 canvas, IEntityFactory<TVertex, TInterpolant> factory,
        int x, int y, float depth, TInterpolant fragment)
    {
        // The && short-circuit means TryWriteDepth is called only for coordinates inside the
        // canvas, and the color is serialized and written only when TryWriteDepth also returns
        // true.
        if (canvas.IsInside(x, y) && canvas.TryWriteDepth(x, y, depth))
        {
            ColorRgba color = factory.Serialize(fragment);
            canvas.SetPixel(x, y, color);
        }
    }

    public static partial class PointList
    {
        public static void DrawPoints(RasterCanvas2 canvas, IEntityFactory<TVertex, TInterpolant> factory,
            IVertexSource<TVertex> source)
        {
            // Calls the per-index DrawPoints overload once for each index from 0 to count - 1; an
            // empty source draws nothing.
            for (int i = 0; i < source.GetVertexCount(); i++)
            {
                DrawPoints(canvas, factory, source, i);
            }
        }
    }

    public static partial class LinePrimitives
    {
        public static class LineList
        {
            private static void ValidateVertexCount<TSource>(IVertexSource<TSource> source)
            {
                // Vertices are consumed in pairs, so an odd count such as 5 throws before any line
                // is drawn.
                if (source.GetVertexCount() % 2 != 0)
                    throw new ArgumentException(ResourceStrings2.GetString(-922781913));
            }

            public static void DrawLineList(RasterCanvas2 canvas, IEntityFactory<TVertex, TInterpolant> factory,
                IVertexSource<TVertex> source)
            {
                ValidateVertexCount<TVertex>(source);

                // With 6 vertices this draws the segments (0,1), (2,3) and (4,5); no vertex is
                // shared between segments.
                for (int i = 0; i < source.GetVertexCount(); i += 2)
                    DrawLine(canvas, factory, source, i, i + 1);
            }
        }

        internal struct Line2
        {
            private ColorRgba start;
            private ColorRgba end;
            public readonly int StepCount;

            public Line2(ColorRgba start, ColorRgba end)
            {
                this.start = start;
                this.end = end;
                // Coordinates are cast to int, which truncates toward zero, so 3.9 becomes 3 and
                // -0.5 becomes 0.
                int startX = (int)start.Red;
                int startY = (int)start.Green;
                int endX = (int)end.Red;
                int endY = (int)end.Green;
                int deltaX = Math.Abs(endX - startX);
                int deltaY = Math.Abs(endY - startY);
                // After the swap deltaX holds the larger axis distance, so StepCount counts pixels
                // along the major axis.
                if (deltaX < deltaY)
                    Swap(ref deltaX, ref deltaY);
                // From (2,3) to (7,5) the distances are 5 and 2, so StepCount is 6, which matches
                // the number of true results LineWalker.Advance gives for the same endpoints.
                StepCount = deltaX + 1;
            }

            public LineWalker GetWalker()
            {
                // Each call builds a fresh walker from the stored endpoints, so every walker
                // starts before the first pixel.
                return new LineWalker(start, end);
            }

            private static void Swap(ref int first, ref int second)
            {
                int temp = first;
                first = second;
                second = temp;
            }

            /// <summary>
            /// Walks the pixels of a line with the Bresenham algorithm.
            /// </summary>
            public struct LineWalker
            {
                /// <summary>
                /// The diagonal step moves on both axes at once; the straight step moves only along
                /// the major axis.
                /// </summary>
                private int diagonalStepX;
                private int diagonalStepY;
                private int straightStepX;
                private int straightStepY;
                /// <summary>
                /// longest and shortest are the absolute major and minor axis distances; numerator
                /// is the Bresenham error term, compared against longest.
                /// </summary>
                private int longest;
                private int shortest;
                private int numerator;
                /// <summary>
                /// index -1 means Advance has not been called yet; the first call then returns the
                /// start pixel without moving.
                /// </summary>
                private int index;
                private int x;
                private int y;

                internal LineWalker(ColorRgba start, ColorRgba end)
                {
                    int startX = (int)start.Red;
                    int startY = (int)start.Green;
                    int endX = (int)end.Red;
                    int endY = (int)end.Green;
                    int deltaX = endX - startX;
                    int deltaY = endY - startY;

                    diagonalStepX = 0;
                    diagonalStepY = 0;
                    straightStepX = 0;
                    straightStepY = 0;

                    if (deltaX < 0)
                        diagonalStepX = -1;
                    else if (deltaX > 0)
                        diagonalStepX = 1;

                    if (deltaY < 0)
                        diagonalStepY = -1;
                    else if (deltaY > 0)
                        diagonalStepY = 1;

                    // The straight step starts out along x, which fits a shallow line; the block
                    // below moves it onto y when the line is steep.
                    if (deltaX < 0)
                        straightStepX = -1;
                    else if (deltaX > 0)
                        straightStepX = 1;

                    longest = Math.Abs(deltaX);
                    shortest = Math.Abs(deltaY);
                    // For a steep line the axis lengths swap, and the straight step becomes a pure
                    // y step with the x part cleared, so the walker moves one pixel in y each
                    // step.
                    if (longest < shortest)
                    {
                        Swap(ref longest, ref shortest);
                        if (deltaY < 0)
                            straightStepY = -1;
                        else if (deltaY > 0)
                            straightStepY = 1;
                        straightStepX = 0;
                    }

                    // Starting the error at half of longest centers the rounding, so the first
                    // diagonal step falls about halfway along the run of the minor axis.
                    numerator = longest >> 1;
                    index = -1;
                    x = startX;
                    y = startY;
                }

                public bool Advance()
                {
                    // The first call yields the start point itself, which lets callers use a while
                    // (Advance()) loop that visits both endpoints.
                    if (index < 0)
                    {
                        index = 0;
                        return true;
                    }

                    // Tracing (0,0) to (5,2): longest 5, shortest 2, numerator starts at 2. The
                    // steps give x,y of (1,0), (2,1), (3,1), (4,2) and (5,2), with the numerator
                    // running 4, 1, 3, 0, 2.
                    numerator += shortest;
                    if (numerator < longest)
                    {
                        x += straightStepX;
                        y += straightStepY;
                    }
                    else
                    {
                        numerator -= longest;
                        x += diagonalStepX;
                        y += diagonalStepY;
                    }

                    index++;
                    // Advance returns true longest + 1 times in all, counting the start point; a
                    // zero-length line returns true once and then false.
                    return index <= longest;
                }

                private GridPoint GetCurrentPoint()
                {
                    return new GridPoint(x, y);
                }

                public void Restart()
                {
                    index = -1;
                }

                public void Release()
                {
                }
            }
        }

        public static class LineStrip
        {
            private static void ValidateVertexCount<TSource>(IVertexSource<TSource> source)
            {
                // A strip needs at least one segment, so a count of 0 or 1 throws.
                if (source.GetVertexCount() < 2)
                    throw new ArgumentException(ResourceStrings2.GetString(-922777361));
            }

            public static void DrawLineStrip(RasterCanvas2 canvas, IEntityFactory<TVertex, TInterpolant> factory,
                IVertexSource<TVertex> source)
            {
                ValidateVertexCount<TVertex>(source);

                // Consecutive vertices share endpoints: 4 vertices draw (0,1), (1,2) and (2,3),
                // which is count - 1 segments.
                for (int i = 0; i < source.GetVertexCount() - 1; i++)
                    DrawLine(canvas, factory, source, i, i + 1);
            }
        }
    }

    private struct GridPoint
    {
        public int X;
        public int Y;

        public GridPoint(int x, int y)
        {
            X = x;
            Y = y;
        }
    }

    private static partial class ClipTests
    {
        /// <summary>
        /// Tells whether a position lies outside the given clipping plane.
        /// </summary>
        public static bool IsOutside(RasterCanvas2 canvas, ClipCode code, ColorRgba position)
        {
            // Red, Green and Blue are tested against plus or minus Alpha, the homogeneous w, so a
            // position is inside when -w <= x <= w and likewise for y; x = 1.5 with w = 1 is
            // outside the right plane.
            switch (code)
            {
                case ClipCode.None:
                    return false;
                case ClipCode.Left:
                    return position.Red < -position.Alpha;
                case ClipCode.Right:
                    return position.Red > position.Alpha;
                case ClipCode.Top:
                    return position.Green < -position.Alpha;
                case ClipCode.Bottom:
                    return position.Green > position.Alpha;
                case ClipCode.Near:
                    // The near test depends on the canvas setting: z >= 0 counts as inside when
                    // ClipNearAtZero is true, and z >= -w otherwise.
                    if (canvas.ClipNearAtZero)
                        return position.Blue < 0f;
                    return position.Blue < -position.Alpha;
                case ClipCode.Far:
                    return position.Blue > position.Alpha;
                default:
                    // Any ClipCode value other than the seven listed, including combined flags,
                    // throws.
                    throw new ArgumentOutOfRangeException(nameof(code));
            }
        }

        /// <summary>
        /// Returns the fraction of the edge from the first position to the second one that lies inside the clipping plane.
        /// </summary>
        private static float GetClipFraction(RasterCanvas2 canvas, ClipCode code, ColorRgba inside, ColorRgba outside)
        {
            switch (code)
            {
                case ClipCode.None:
                    return float.NaN;
                case ClipCode.Left:
                    // Each case forms the signed distance d = x + w (or its variant) at both ends
                    // and returns d_in / (d_in - d_out); with inside x 0, w 1 and outside x -3, w
                    // 1 that is 1 / (1 - (-2)) = 1/3, which lands on x = -1, w = 1 on the plane.
                    return (inside.Red + inside.Alpha) / (inside.Red - outside.Red + inside.Alpha - outside.Alpha);
                case ClipCode.Right:
                    return (inside.Red - inside.Alpha) / (inside.Red - outside.Red - inside.Alpha + outside.Alpha);
                case ClipCode.Top:
                    return (inside.Green + inside.Alpha) / (inside.Green - outside.Green + inside.Alpha - outside.Alpha);
                case ClipCode.Bottom:
                    return (inside.Green - inside.Alpha) / (inside.Green - outside.Green - inside.Alpha + outside.Alpha);
                case ClipCode.Near:
                    if (canvas.ClipNearAtZero)
                        return inside.Blue / (inside.Blue - outside.Blue);
                    return (inside.Blue + inside.Alpha) / (inside.Blue - outside.Blue + inside.Alpha - outside.Alpha);
                case ClipCode.Far:
                    return (inside.Blue - inside.Alpha) / (inside.Blue - outside.Blue - inside.Alpha + outside.Alpha);
                default:
                    throw new ArgumentOutOfRangeException(nameof(code));
            }
        }
    }

    public static partial class TriangleClipper
    {
        /// <summary>
        /// Clips a triangle against the planes from the given one down to the first and draws what remains.
        /// </summary>
        private static void ClipAndDraw(RasterCanvas2 canvas, IEntityFactory<TVertex, TInterpolant> factory,
            ref TInterpolant v0, ref TInterpolant v1, ref TInterpolant v2, int plane)
        {
            // The plane number counts down from 5; once it passes 0 every plane has been handled
            // and the triangle is drawn.
            if (plane < 0)
            {
                DrawClipped(canvas, factory, ref v0, ref v1, ref v2);
                return;
            }

            TInterpolant copy0, copy1, copy2, intersection;
            // The plane index is turned into a single flag, 1 << plane, giving 32, 16, 8, 4, 2 and
            // 1 on successive levels.
            int result = ClipTests.ClipTriangle(canvas, (ClipCode)(1 << plane), ref v0, ref v1, ref v2, out intersection);
            // A result of 0 drops the triangle, so nothing of it is drawn.
            if (result == 0)
                return;

            plane--;

            // Result 3 passes the vertices on unchanged to the next plane, with no extra triangle.
            if (result == 3)
            {
                ClipAndDraw(canvas, factory, ref v0, ref v1, ref v2, plane);
                return;
            }

            // The first piece recurses through copies because deeper levels take the vertices by
            // ref; the originals stay as they were for building the second piece.
            copy0 = v0;
            copy1 = v1;
            copy2 = v2;
            ClipAndDraw(canvas, factory, ref copy0, ref copy1, ref copy2, plane);

            // For any result other than 0 or 3, a second triangle is built from the intersection
            // output; result 4 pairs it with v0 and v2, and every other result pairs it with v1
            // and v2.
            if (result == 4)
            {
                ClipAndDraw(canvas, factory, ref v0, ref v2, ref intersection, plane);
                return;
            }

            ClipAndDraw(canvas, factory, ref v1, ref intersection, ref v2, plane);
        }

        private static void DrawClipped(RasterCanvas2 canvas, IEntityFactory<TVertex, TInterpolant> factory,
            ref TInterpolant v0, ref TInterpolant v1, ref TInterpolant v2)
        {
            TriangleData triangle = default;
            ProjectVertex(canvas, v0, out triangle.Vertex0, out triangle.Position0);
            ProjectVertex(canvas, v1, out triangle.Vertex1, out triangle.Position1);
            ProjectVertex(canvas, v2, out triangle.Vertex2, out triangle.Position2);

            // Triangles for which IsFrontFacing returns true are not rasterized; the test uses the
            // projected screen positions.
            if (canvas.IsFrontFacing(triangle.Position0, triangle.Position1, triangle.Position2))
                return;

            RasterizeTriangle(canvas, factory, ref triangle);
        }

        /// <summary>
        /// Sorts the triangle by height and splits it into triangles with a horizontal edge.
        /// </summary>
        private static void RasterizeTriangle(RasterCanvas2 canvas, IEntityFactory<TVertex, TInterpolant> factory,
            ref TriangleData triangle)
        {
            ColorRgba top = triangle.Position0;
            ColorRgba middle = triangle.Position1;
            ColorRgba bottom = triangle.Position2;

            // Three compare-and-swaps sort the positions by Green, smallest first; for Green
            // values 5, 1, 3 the order becomes 1, 3, 5.
            if (middle.Green < top.Green)
                Swap(ref top, ref middle);
            if (bottom.Green < middle.Green)
                Swap(ref middle, ref bottom);
            if (middle.Green < top.Green)
                Swap(ref top, ref middle);

            // When the top two vertices share a height within 0.0001 the triangle is already
            // flat-topped; ordering them by Red makes the first argument the left end.
            if (Math.Abs(top.Green - middle.Green) < 0.0001f)
            {
                if (middle.Red < top.Red)
                    Swap(ref top, ref middle);
                DrawFlatTop(canvas, factory, ref triangle, top, middle, bottom);
                return;
            }

            // Likewise a flat bottom edge is ordered left to right before drawing, with top as the
            // apex.
            if (Math.Abs(middle.Green - bottom.Green) < 0.0001f)
            {
                if (bottom.Red < middle.Red)
                    Swap(ref middle, ref bottom);
                DrawFlatBottom(canvas, factory, ref triangle, middle, bottom, top);
                return;
            }

            // The long edge from top to bottom is cut at the middle vertex's height; for Green
            // values 0, 2 and 8 the fraction is 0.25.
            float fraction = (middle.Green - top.Green) / (bottom.Green - top.Green);
            ColorRgba split = top.Lerp(bottom, fraction);

            // Whichever of middle and split has the smaller Red becomes the left end of the shared
            // horizontal edge for both halves.
            if (middle.Red < split.Red)
            {
                DrawFlatBottom(canvas, factory, ref triangle, middle, split, top);
                DrawFlatTop(canvas, factory, ref triangle, middle, split, bottom);
                return;
            }

            DrawFlatBottom(canvas, factory, ref triangle, split, middle, top);
            DrawFlatTop(canvas, factory, ref triangle, split, middle, bottom);
        }

        private static void DrawIndexedTriangle(RasterCanvas2 canvas, IEntityFactory<TVertex, TInterpolant> factory,
            IVertexSource<TVertex> source, int index0, int index1, int index2)
        {
            TInterpolant v0 = FetchVertex(canvas, factory, source, index0);
            TInterpolant v1 = FetchVertex(canvas, factory, source, index1);
            TInterpolant v2 = FetchVertex(canvas, factory, source, index2);
            // Clipping begins at plane 5, so the flags 32 down to 1 are each tried once before
            // drawing.
            ClipAndDraw(canvas, factory, ref v0, ref v1, ref v2, 5);
        }

        private static void DrawFlatTop(RasterCanvas2 canvas, IEntityFactory<TVertex, TInterpolant> factory,
            ref TriangleData triangle, ColorRgba left, ColorRgba right, ColorRgba bottom)
        {
            float height = bottom.Green - left.Green;
            // Slopes are per unit of height: from left (0,0) and right (4,0) down to bottom (2,4),
            // the left edge moves 0.5 in x per row and the right edge -0.5.
            ColorRgba leftSlope = (bottom - left) / height;
            ColorRgba rightSlope = (bottom - right) / height;
            FillSpans(canvas, factory, ref triangle, left, right, leftSlope, rightSlope, height);
        }

        private static void DrawFlatBottom(RasterCanvas2 canvas, IEntityFactory<TVertex, TInterpolant> factory,
            ref TriangleData triangle, ColorRgba left, ColorRgba right, ColorRgba apex)
        {
            // Both edges start at the apex, so the same point is passed twice as the starting left
            // and right ends; with apex (2,0), left (0,4) and right (4,4) the slopes are -0.5 and
            // 0.5.
            float height = left.Green - apex.Green;
            ColorRgba leftSlope = (left - apex) / height;
            ColorRgba rightSlope = (right - apex) / height;
            FillSpans(canvas, factory, ref triangle, apex, apex, leftSlope, rightSlope, height);
        }

        /// <summary>
        /// Computes the barycentric coordinates of a point relative to a triangle.
        /// </summary>
        private static Vector33 ComputeBarycentric(Vector33 a, Vector33 b, Vector33 c, Vector33 point)
        {
            Vector33 edge0 = b - a;
            Vector33 edge1 = c - a;
            Vector33 toPoint = point - a;
            float d00 = Vector33.Dot(edge0, edge0);
            float d01 = Vector33.Dot(edge0, edge1);
            float d11 = Vector33.Dot(edge1, edge1);
            float d20 = Vector33.Dot(toPoint, edge0);
            float d21 = Vector33.Dot(toPoint, edge1);
            // For collinear points the denominator is zero, and float division then yields
            // infinity or NaN weights.
            float inverseDenominator = 1f / (d00 * d11 - d01 * d01);
            float v = (d11 * d20 - d01 * d21) * inverseDenominator;
            float w = (d00 * d21 - d01 * d20) * inverseDenominator;
            // The weights satisfy point = a*u + b*v + c*w with u = 1 - v - w; with a at the
            // origin, b = (1,0,0), c = (0,1,0) and point (0.25,0.5,0), the result is
            // (0.25,0.25,0.5).
            return new Vector33(1f - v - w, v, w);
        }

        private static void Swap<T>(ref T first, ref T second)
        {
            T temp = second;
            second = first;
            first = temp;
        }

        public static class TriangleList
        {
            private static void ValidateVertexCount<TSource>(IVertexSource<TSource> source)
            {
                // The message is formatted with the actual count, so a count such as 7 is named in
                // the exception.
                if (source.GetVertexCount() % 3 != 0)
                    throw new ArgumentException(string.Format(ResourceStrings2.GetString(-922777417), source.GetVertexCount()));
            }

            public static void DrawTriangleList(RasterCanvas2 canvas, IEntityFactory<TVertex, TInterpolant> factory,
                IVertexSource<TVertex> source)
            {
                ValidateVertexCount<TVertex>(source);

                for (int i = 0; i < source.GetVertexCount(); i += 3)
                    DrawIndexedTriangle(canvas, factory, source, i, i + 1, i + 2);
            }
        }

        public static class TriangleStrip
        {
            private static void ValidateVertexCount<TSource>(IVertexSource<TSource> source)
            {
                // Fewer than 3 vertices cannot form a single strip triangle, so such a count
                // throws.
                if (source.GetVertexCount() < 3)
                    throw new ArgumentException(ResourceStrings2.GetString(-922777506));
            }

            public static void DrawTriangleStrip(RasterCanvas2 canvas, IEntityFactory<TVertex, TInterpolant> factory,
                IVertexSource<TVertex> source)
            {
                ValidateVertexCount<TVertex>(source);

                // A strip of n vertices yields n - 2 triangles. Odd triangles swap their first two
                // vertices, so every triangle reaches the facing test with the same order.
                for (int i = 0; i < source.GetVertexCount() - 2; i++)
                {
                    // At i = 1 the indices become 2, 1, 3.
                    if (i % 2 == 0)
                        DrawIndexedTriangle(canvas, factory, source, i, i + 1, i + 2);
                    else
                        DrawIndexedTriangle(canvas, factory, source, i + 1, i, i + 2);
                }
            }
        }

        internal struct TriangleData
        {
            /// <summary>
            /// The Vertex fields hold interpolants already scaled by 1/w, and the Position fields
            /// hold canvas positions whose Alpha is 1/w; all six stay in the input vertex order
            /// even after RasterizeTriangle sorts its own copies.
            /// </summary>
            public TInterpolant Vertex0;
            public TInterpolant Vertex1;
            public TInterpolant Vertex2;
            public ColorRgba Position0;
            public ColorRgba Position1;
            public ColorRgba Position2;
        }
    }
}
