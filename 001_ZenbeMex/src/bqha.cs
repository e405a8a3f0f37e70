/*
 * Two unrelated internal classes live here: a counter-driven keystream producer over a block
 * engine, and a 3D surface chart renderer. The producer needs Bind before ReadBuffer. Bind lays
 * out a prefix, a four-byte counter and a scratch block. ReadBuffer then fills the caller's buffer
 * one engine block at a time. The renderer projects every series into a grid of vertices, cuts
 * each grid cell into two triangles and clips those into value bands. It gathers the band pieces
 * into cached cell groups and adds matching per-band legend entries.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using ZenbeMex.Drawing.Charts;

/// <summary>
/// Counter mode keystream transform over a block cipher.
/// </summary>
internal sealed class CounterModeTransform3 : IBufferReader
{
    /// <summary>
    /// Engine that takes the prefix-plus-counter bytes through Write and returns one output block
    /// through ReadBlock.
    /// </summary>
    private readonly ByteWriter3 cipher;

    /// <summary>
    /// Length of one output block, which sizes both the per-iteration stride and the scratch tail
    /// of counterBlock.
    /// </summary>
    private readonly int blockSize;

    /// <summary>
    /// Layout is [bound prefix][4-byte counter][blockSize scratch bytes]; it stays null until Bind
    /// runs, so ReadBuffer fails if called first.
    /// </summary>
    private byte[] counterBlock;

    public CounterModeTransform3(ByteWriter3 engine)
    {
        cipher = engine;
        blockSize = engine.Offset();
    }

    public void Bind(CipherParameters4 parameters)
    {
        ByteBuffer3 buffer = parameters as ByteBuffer3;
        if (buffer == null)
            throw new ArgumentException(StringTable.Get(1246159435));
        // Example: an 8-byte parameter buffer with a 16-byte block gives 28 bytes, with the
        // counter at 8..11 and scratch at 12..27.
        counterBlock = new byte[buffer.GetLength() + 4 + blockSize];
        buffer.CopyTo(counterBlock, 0);
    }

    [SpecialName]
    public ByteWriter3 GetBufferRef()
    {
        return cipher;
    }

    public int ReadBuffer(byte[] buffer, int offset, int count)
    {
        ArgumentChecker.CheckRange(buffer, offset, count, StringTable.Get(1247080644));
        // prefixLength covers the bound prefix plus the counter, which is exactly what is fed to
        // the engine per block; counterPosition is where the counter sits inside it.
        int prefixLength = counterBlock.Length - blockSize;
        int counterPosition = prefixLength - 4;
        // The counter restarts at zero on every call, so repeated calls with the same binding
        // produce the same leading bytes.
        uint counter = 0;
        cipher.Close();
        int end = offset + count;
        // `last` is the highest offset at which a whole block still fits, so full blocks are
        // written straight into the caller's buffer. Example: count 40 with a 16-byte block writes
        // blocks at offsets 0 and 16 using counters 0 and 1.
        for (int last = end - blockSize; offset <= last; offset += blockSize)
        {
            ByteWordConverter.WriteUInt32(counter++, counterBlock, counterPosition);
            cipher.Write(counterBlock, 0, prefixLength);
            cipher.ReadBlock(buffer, offset);
        }
        // A partial tail cannot take a whole block directly. It is produced into the scratch area
        // of counterBlock, and only end - offset bytes are copied out. In the example above, 8
        // bytes are taken from counter 2's block.
        if (offset < end)
        {
            ByteWordConverter.WriteUInt32(counter, counterBlock, counterPosition);
            cipher.Write(counterBlock, 0, prefixLength);
            cipher.ReadBlock(counterBlock, prefixLength);
            Array.Copy(counterBlock, prefixLength, buffer, offset, end - offset);
        }
        // The full requested count is always reported; the range check above is the only early
        // exit.
        return count;
    }
}

/// <summary>
/// 3D surface chart renderer
/// </summary>
internal sealed partial class SurfaceChartRenderer : ChartSeriesRenderer
{
    /// <summary>
    /// The same chart object, kept under its surface-specific type for series, axis and band-format
    /// access.
    /// </summary>
    private readonly SurfaceChartSeries chartData;

    /// <summary>
    /// NaN marks "not yet computed"; GetMaximum and GetMinimum fill this and minValue lazily from
    /// all non-empty points.
    /// </summary>
    private float maxValue = float.NaN;

    private float minValue = float.NaN;

    /// <summary>
    /// Shape groups indexed by the band-derived index passed to AddShapes, not by grid position, so
    /// each group collects one band's pieces from every grid cell.
    /// </summary>
    private readonly IndexedList<SurfaceCell> cells = new IndexedList<SurfaceCell>();

    /// <summary>
    /// Initializes a new instance of the <see cref="SurfaceChartRenderer"/> class.
    /// </summary>
    /// <param name="chart">The chart object.</param>
    public SurfaceChartRenderer(ChartGroupBase chart) : base(chart)
    {
        chartData = (SurfaceChartSeries)chart;
    }

    /// <inheritdoc />
    protected override void RenderAllSeries(LegendInfo legend, ChartContext context)
    {
        ChartAxis axis;
        // When the value range has not been computed yet, a separate surface axis is built and
        // laid out on the full context size. It is then fed every series' values, so the legend
        // bands exist before any drawing.
        if (!chartData.GetValueAxis().GetValueRange().IsCalculated())
        {
            axis = chartData.GetValueAxis().CreateSurfaceAxis();

            var plotArea = chartData.GetContext().CalculatePlotArea((ChartGroupBase)chartData,
                new RectangleF(PointF.Empty, context.GetSize()), context, true);

            axis.SetLayout(plotArea);
            axis.SetLayout(context);
            axis.SetIsSurface(true);
            axis.SetIsTreemapLike(chartData.IsTreemapLike());

            foreach (ChartSeries chartSeries in chartData.GetSeries2())
                axis.GetValueRange().AddSeriesValues(
                    chartSeries.GetValues(), chartSeries.GetNumberFormat(), chartSeries.GetPointCount());
        }
        else
            axis = chartData.GetValueAxis();

        // Entries are listed in ascending boundary order when "axis runs MinMax" and "legend is
        // horizontal" differ, and in descending order otherwise.
        var isHorizontal = legend.GetPosition() == LegendPosition.Bottom || legend.GetPosition() == LegendPosition.Top;
        if ((axis.Scaling.GetDirection() == AxisDirection.MinMax) != isHorizontal)
        {
            for (var i = 0; i < axis.GetValueRange().GetBoundaries().Length - 1; i++)
            {
                var label = string.Format(StringTable.Get(1247147160), axis.GetValueRange().GetBoundaries()[i].GetValue(),
                    axis.GetValueRange().GetBoundaries()[i + 1].GetValue());
                // Band index for interval [k, k+1] is k, or N-2-k when the axis runs MinMax (N
                // boundaries). RenderCell uses the same mapping, so legend swatches match drawn
                // band formats. Example with 4 boundaries, vertical and not MinMax: intervals
                // 0,1,2 get bands 2,1,0.
                var bandIndex = isHorizontal ? i : axis.GetValueRange().GetBoundaries().Length - (i + 2);
                AddLegendEntry(legend, context, bandIndex, label);
            }
        }
        else
        {
            for (var i = axis.GetValueRange().GetBoundaries().Length - 1; i > 0; i--)
            {
                var label = string.Format(StringTable.Get(1247147160), axis.GetValueRange().GetBoundaries()[i - 1].GetValue(),
                    axis.GetValueRange().GetBoundaries()[i].GetValue());
                // Mirror of the mapping above while walking downward. With 4 boundaries,
                // horizontal and MinMax, i = 3,2,1 yields bands 0,1,2 for intervals [2,3], [1,2],
                // [0,1].
                var bandIndex = isHorizontal ? axis.GetValueRange().GetBoundaries().Length - (i + 1) : i - 1;
                AddLegendEntry(legend, context, bandIndex, label);
            }
        }
    }

    /// <summary>
    /// Adds a legend entry for a value band.
    /// </summary>
    private void AddLegendEntry(LegendInfo legend, ChartContext context, int bandIndex, string label)
    {
        // The legend symbol is laid out from the same band format used for the drawn band, with
        // the wireframe flag passed through.
        BorderStyle3 symbol = ChartShapeLayout.LayoutLabel(chartData.GetBandFormats().GetFormat(bandIndex),
            bandIndex, legend.GetSymbolSize(), chartData.IsWireframe(), context);
        legend.AddEntry(symbol, label);
    }

    /// <inheritdoc />
    protected override void RenderSingleSeries(LegendInfo legend, ChartContext context)
    {
        // A surface legend always lists value bands rather than series, so the single-series path
        // reuses the all-series path.
        RenderAllSeries(legend, context);
    }

    /// <inheritdoc />
    protected override void RenderSeries(ChartScale scale, ChartContext context)
    {
        var grid = BuildVertexGrid(scale);
        // Each cell spans two adjacent series and two adjacent points. The corners are listed
        // around the quad, (s,p), (s+1,p), (s+1,p+1), (s,p+1), which IsFirstDiagonal and
        // CalculateShading rely on.
        for (var index1 = 0; index1 < chartData.GetSeries2().GetCount() - 1; index1++)
        {
            for (var index2 = 0; index2 < chartData.GetMaxPointCount() - 1; index2++)
            {
                var corners = new[]
                {
                    grid[index1, index2],
                    grid[index1 + 1, index2],
                    grid[index1 + 1, index2 + 1],
                    grid[index1, index2 + 1]
                };
                RenderCell(index1, scale, corners, context);
            }
        }
        var group = context.CreateGroup(ChartElementKind.SurfaceChartSeries);
        // Groups are attached in reverse index order when the scale runs MinMax. Groups with no
        // children are skipped, so empty bands add nothing to the output.
        for (var i = 0; i < cells.Count(); i++)
        {
            var index = scale.GetDirection() == AxisDirection.MinMax ? cells.Count() - (i + 1) : i;
            var cell = cells.GetAt(index);
            if (cell.GetGroup().GetChildCount() > 0)
                group.AddChild(cell.GetGroup());
        }
    }

    private Vertex[,] BuildVertexGrid(ChartScale scale)
    {
        var matrix = new AffineMatrix();
        var reverseOrder = chartData.GetSeriesAxis().ReverseOrder;
        // With reversed series order, the matrix starts shifted by (count-1) depth steps and then
        // steps backward. Example with 3 series: series 0 sits at depth 2, series 1 at 1 and
        // series 2 at 0.
        if (reverseOrder)
        {
            var multiplier = chartData.GetSeries2().GetCount() - 1;
            matrix.Translate(scale.GetDepthOffsetX() * multiplier,
                -scale.GetDepthOffsetY() * multiplier, MatrixOrder.Prepend);
        }

        var grid = new Vertex[chartData.GetSeries2().GetCount(), chartData.GetMaxPointCount()];
        for (var seriesId = 0; seriesId < chartData.GetSeries2().GetCount(); seriesId++)
        {
            var series = chartData.GetSeries2()[seriesId];
            var points = scale.GetSeriesPoints(series);
            matrix.TransformPoints(points);
            for (var i = 0; i < points.Length; i++)
            {
                var point = series.GetValues().GetPoint(i);
                float value;
                // Empty points, and points for which ShouldShowAxisLabel returns true, get the
                // value axis minimum as their height so every vertex has a usable value.
                if (DataPoint.IsEmpty(point) || ChartRenderHelper.ShouldShowAxisLabel(chartData.GetValueAxis(), point.GetDoubleValue()))
                    value = (float)chartData.GetValueAxis().GetValueRange().GetMinimum();
                else
                    value = point.GetValue();

                grid[seriesId, i] = new Vertex(points[i], value);
            }

            var direction = reverseOrder ? -1 : 1;
            // Prepending accumulates one depth step per series, so the next series' projected
            // points shift by one more depth offset.
            matrix.Translate(direction * scale.GetDepthOffsetX(), -direction * scale.GetDepthOffsetY(), MatrixOrder.Prepend);
        }

        return grid;
    }

    private void RenderCell(int seriesIndex, ChartScale scale, Vertex[] corners, ChartContext context)
    {
        // The chosen diagonal becomes the shared edge of the two triangles: 0–2 when true, 1–3
        // otherwise.
        bool firstDiagonal = IsFirstDiagonal(corners, scale);

        Vertex[] firstTriangle;
        Vertex[] secondTriangle;
        if (firstDiagonal)
        {
            firstTriangle = new[]
            {
                corners[0],
                corners[1],
                corners[2]
            };

            secondTriangle = new[]
            {
                corners[0],
                corners[3],
                corners[2]
            };
        }
        else
        {
            firstTriangle = new[]
            {
                corners[1],
                corners[2],
                corners[3]
            };

            secondTriangle = new[]
            {
                corners[1],
                corners[0],
                corners[3]
            };
        }

        // brightness[0] goes to the first triangle and brightness[1] to the second;
        // CalculateShading returns them in that order on purpose.
        var brightness = CalculateShading(corners, firstDiagonal);

        var isMinMax = scale.GetDirection() == AxisDirection.MinMax;
        for (var i = 0; i < scale.Boundaries.Length - 1; i++)
        {
            var min = scale.Boundaries[i].GetValue();
            var max = scale.Boundaries[i + 1].GetValue();
            var bandIndex = isMinMax ? scale.Boundaries.Length - (i + 2) : i;
            // In wireframe mode both triangle pieces of a band are merged into one outline, so the
            // diagonal is not drawn. The cell index is N - i here, versus i for filled mode.
            if (chartData.IsWireframe())
            {
                var polygon1 = ClipToBand(firstTriangle, min, max);
                var polygon2 = ClipToBand(secondTriangle, min, max);
                // When the merge succeeds, polygon2 is emptied and its shape slot becomes null.
                MergeSharedEdge(polygon1, polygon2);

                var shapes = new[]
                {
                    polygon1.Count() > 0
                        ? CreateBandShape(polygon1, bandIndex, brightness[0], chartData.GetBandFormats().GetFormat(bandIndex), context)
                        : null,
                    polygon2.Count() > 0
                        ? CreateBandShape(polygon2, bandIndex, brightness[0], chartData.GetBandFormats().GetFormat(bandIndex), context)
                        : null
                };

                AddShapes(firstDiagonal, scale.Boundaries.Length - i, seriesIndex, shapes);
            }
            else
            {
                var shapes = new[]
                {
                    CreateBandShape(firstTriangle, min, max, bandIndex, brightness[0], context),
                    CreateBandShape(secondTriangle, min, max, bandIndex, brightness[1], context)
                };

                AddShapes(firstDiagonal, i, seriesIndex, shapes);
            }
        }
    }

    private static void MergeSharedEdge(PointFCollection first, PointFCollection second)
    {
        // Merging needs two non-empty outlines; otherwise both stay as they are.
        if (first.Count() == 0 || second.Count() == 0)
            return;

        //find cross points
        var crossings = new PointList();
        for (var i = 0; i < first.Count(); i++)
            for (var j = 0; j < second.Count(); j++)
            {
                if (GeometryHelper2.PointsAreEqual(first[i], second[j]))
                    crossings.Add(new Point(i, j));
            }

        // Only exactly two coincident points, the two ends of a shared edge, are treated as
        // mergeable; any other count leaves both polygons untouched.
        if (crossings.Count() != 2)
            return;

        var merged = new PointFCollection();
        // crossings[0] always has the smaller index into `first` because `first` is scanned in the
        // outer loop.
        AppendRange(first, merged, crossings[0].X, crossings[1].X);
        AppendRange(second, merged, crossings[1].Y, crossings[0].Y);

        first.Clear();
        second.Clear();
        first.AddRange(merged);
    }

    /// <summary>
    /// Every call appends all of source's points once, starting at `start` and wrapping. `end` only
    /// picks the direction. Example with 4 points: (1,3) gives 1,0,3,2; (3,1) gives 3,0,1,2; (0,3)
    /// gives 0..3; (3,0) gives 3..0.
    /// </summary>
    private static void AppendRange(PointFCollection source, PointFCollection target, int start, int end)
    {
        if (start == 0 && end == source.Count() - 1)
        {
            target.AddRange(source);
            return;
        }

        int i;
        if (end == 0 && start == source.Count() - 1)
        {
            for (i = source.Count() - 1; i >= 0; i--)
                target.Add(source[i]);
            return;
        }

        if (start < end)
        {
            var backwardIndex = start;
            for (var k = 0; k < source.Count(); k++)
            {
                target.Add(source[WrapIndex(backwardIndex, source.Count())]);
                backwardIndex--;
            }
        }
        else
        {
            var startIndex = start;
            for (var j = 0; j < source.Count(); j++)
            {
                target.Add(source[WrapIndex(startIndex, source.Count())]);
                startIndex++;
            }
        }
    }

    /// <summary>
    /// Maps any index into [0, count). Example with count 4: -1 gives 3, and -4 gives 4 from the
    /// first step and then 0 from the second.
    /// </summary>
    private static int WrapIndex(int index, int count)
    {
        if (index < 0)
            index = (index % count) + count;
        return index >= count ? index % count : index;
    }

    /// <summary>
    /// Decides along which diagonal the cell is split into triangles.
    /// </summary>
    private static bool IsFirstDiagonal(Vertex[] corners, ChartScale scale)
    {
        var minIndex = 0;
        var maxIndex = 0;
        var min = corners[0].Value;
        var max = corners[0].Value;

        // Comparisons are strict, so on ties the earliest corner keeps the min or max index.
        for (var i = 0; i < corners.Length; i++)
        {
            if (min > corners[i].Value)
            {
                min = corners[i].Value;
                minIndex = i;
            }

            if (max < corners[i].Value)
            {
                max = corners[i].Value;
                maxIndex = i;
            }
        }

        // For non-MinMax scales the cell is split along diagonal 0–2 only when the highest corner
        // lies on it.
        if (scale.GetDirection() != AxisDirection.MinMax)
        {
            return maxIndex == 0 || maxIndex == 2;
        }

        var minOnDiagonal = minIndex == 0 || minIndex == 2;
        var firstInOneBand = ShareBand(corners[0].Value, corners[2].Value, scale);
        var secondInOneBand = ShareBand(corners[1].Value, corners[3].Value, scale);

        // For MinMax scales, diagonal 0–2 is chosen when either the lowest corner is on it or its
        // ends share a band, and corners 1 and 3 do not share a band.
        return (minOnDiagonal | firstInOneBand) && !secondInOneBand;
    }

    private float[] CalculateShading(Vertex[] corners, bool firstDiagonal)
    {
        // range falls back to 1 when all values are equal, which avoids dividing by zero below.
        float step = 1f / chartData.GetMaxPointCount();
        float range = GetMaximum() - GetMinimum();
        if (range == 0f)
            range = 1f;
        float slopeX = (corners[0].Value - corners[3].Value) / range;
        float slopeY = (corners[1].Value - corners[2].Value) / range;
        float center = firstDiagonal
            ? (corners[0].Value + corners[2].Value) / 2f
            : (corners[1].Value + corners[3].Value) / 2f;
        float firstOffset = firstDiagonal ? corners[1].Value - center : corners[0].Value - center;
        float secondOffset = firstDiagonal ? center - corners[3].Value : center - corners[2].Value;
        int firstSign = firstOffset > 0f ? 1 : -1;
        int secondSign = secondOffset > 0f ? 1 : -1;
        // sin(atan2(step, slope)) equals step / sqrt(step² + slope²), which lies in (0, 1], so
        // brightness spans 20..100. Example with step 0.1: slope 0 gives 100 or 20, and slope 0.1
        // gives about 60 ± 28.3. An offset of exactly 0 counts as negative.
        float firstShade = (float)Math.Sin(Math.Atan2(step, slopeX)) * firstSign;
        float secondShade = (float)Math.Sin(Math.Atan2(step, slopeY)) * secondSign;
        float firstBrightness = 60f + 40f * firstShade;
        float secondBrightness = 60f + 40f * secondShade;
        return new[]
        {
            secondBrightness,
            firstBrightness
        };
    }

    private DrawingShape CreateBandShape(Vertex[] triangle, float min, float max, int bandIndex, float brightness, ChartContext context)
    {
        var polygon = ClipToBand(triangle, min, max);
        if (polygon.Count() == 0)
            return null;

        return CreateBandShape(polygon, bandIndex, brightness, chartData.GetBandFormats().GetFormat(bandIndex), context);
    }

    private static PointFCollection ClipToBand(Vertex[] vertices, float min, float max)
    {
        var polygon = new PointFCollection();

        var lowest = vertices[0].Value;
        var highest = vertices[0].Value;
        foreach (var vertex in vertices)
        {
            lowest = Math.Min(lowest, vertex.Value);
            highest = Math.Max(highest, vertex.Value);
        }

        // A triangle lying wholly at or above max, or at or below min, has no area in the band.
        // Touching a bound counts as outside.
        if (MathUtil.IsGreaterOrEqual(lowest, max) || MathUtil.IsLessOrEqual(highest, min))
            //bounds aren't crossed, don't need to do anything: - we will get an empty list
            return polygon;

        // Each edge is visited, including the closing one from the last vertex back to the first.
        // Example values 0, 10, 5 in band [2,8] yield five points: crossings at 2 and 8 on the
        // first edge, 8 on the second, vertex 5, and 2 on the third.
        for (var i = 0; i < vertices.Length; i++)
        {
            var node1 = vertices[i];
            var node2 = i + 1 < vertices.Length ? vertices[i + 1] : vertices[0];
            if (IsWithinBand(node1.Value, node2.Value, min, max))
            {
                AddPoint(polygon, new PointF(node1.X, node1.Y));
                AddPoint(polygon, new PointF(node2.X, node2.Y));
            }
            else
            {
                if (IsBetween(node1.Value, min, max))
                {
                    AddPoint(polygon, new PointF(node1.X, node1.Y));
                }

                // Crossings are added in travel order, lower level first on a rising edge and
                // higher level first on a falling one, so the outline stays ordered.
                if (node1.Value < node2.Value)
                {
                    AddCrossing(min, node1, node2, polygon);
                    AddCrossing(max, node1, node2, polygon);
                }
                else
                {
                    AddCrossing(max, node1, node2, polygon);
                    AddCrossing(min, node1, node2, polygon);
                }

                if (IsBetween(node2.Value, min, max))
                {
                    AddPoint(polygon, new PointF(node2.X, node2.Y));
                }
            }
        }

        // Closing edges often re-add the first point; a duplicate at the end is dropped so the
        // polygon is not closed twice.
        if (polygon.Count() > 1)
            if (GeometryHelper2.PointsAreEqual(polygon[0], polygon[polygon.Count() - 1]))
                polygon.RemoveAt(polygon.Count() - 1);

        return polygon;
    }

    private static void AddCrossing(float level, Vertex start, Vertex end, PointFCollection polygon)
    {
        // The level must lie between the edge's end values (inclusive), otherwise this edge has no
        // crossing at that level.
        if (!IsBetween(level, start.Value, end.Value))
            return;

        // ratio is the fraction along the edge, (level - start) / (end - start). Example: start 2,
        // end 6, level 5 gives 0.75, which then interpolates X and Y.
        var ratio = FindCrossing(start.Value, end.Value, level);

        var x = start.X + (end.X - start.X) * ratio;
        var y = start.Y + (end.Y - start.Y) * ratio;
        AddPoint(polygon, new PointF(x, y));
    }

    private static void AddPoint(PointFCollection polygon, PointF point)
    {
        // Only consecutive duplicates are skipped, so shared endpoints of adjacent edges appear
        // once.
        if (polygon.Count() == 0 || !GeometryHelper2.PointsAreEqual(point, polygon[polygon.Count() - 1]))
            polygon.Add(point);
    }

    private DrawingShape CreateBandShape(PointFCollection polygon, int bandIndex, float brightness, ChartFrame frame, ChartContext context)
    {
        var shape = DrawingShape.CreatePolygon(polygon, false, true);

        // Category formatting is keyed by band index, so each band gets its own colour from the
        // band formats.
        ChartRenderHelper.ApplyCategoryFormat(shape, frame, null, (ColorFormat)context.GetStyle().GetColorFormat(), bandIndex);

        // In wireframe mode the stroke is cleared. In filled mode the stroke is brightened or
        // darkened by the shading value.
        if (chartData.IsWireframe())
        {
            ChartRenderHelper.ApplyLineJoin(shape);
            shape.SetStroke(null);
        }
        else
        {
            shape.SetStroke(ColorInterpolator2.AdjustBrightness(shape.GetStroke(), brightness));
            ChartRenderHelper.ApplyLineJoin(shape);
        }

        shape.GetFill().SetLineJoin(LineJoin.Bevel);

        return shape;
    }

    private void AddShapes(bool forward, int cellIndex, int seriesIndex, DrawingShape[] shapes)
    {
        // SetIndex is called on every add, so the cell ends up holding the series index of the
        // last cell rendered into it.
        var cell = GetCell(cellIndex);
        cell.SetIndex(seriesIndex);

        for (var i = 0; i < shapes.Length; i++)
        {
            // When the split is along diagonal 1–3, shapes are added in reverse. Example: for two
            // shapes, shapes[1] is added first.
            var index = forward ? i : shapes.Length - (i + 1);
            cell.AddShape(shapes[index]);
        }
    }

    private static bool ShareBand(float first, float second, ChartScale scale)
    {
        var result = false;

        // True when both values fall inside any single band, with both bounds inclusive.
        for (var i = 0; i < scale.Boundaries.Length - 1; i++)
        {
            var min = scale.Boundaries[i].GetValue();
            var max = scale.Boundaries[i + 1].GetValue();
            result |= IsWithinBand(first, second, min, max);
        }

        return result;
    }

    private static bool IsWithinBand(float first, float second, float min, float max)
    {
        return IsBetween(first, min, max) && IsBetween(second, min, max);
    }

    private static bool IsBetween(float value, float bound1, float bound2)
    {
        // Order-independent and inclusive: the value may lie between the bounds in either order.
        return (MathUtil.IsGreaterOrEqual(value, bound1) && MathUtil.IsLessOrEqual(value, bound2))
            || (MathUtil.IsGreaterOrEqual(value, bound2) && MathUtil.IsLessOrEqual(value, bound1));
    }

    private static float FindCrossing(float start, float end, float level)
    {
        return InterpolateX(new PointF(0, start), new PointF(1, end), level);
    }

    private static float InterpolateX(PointF start, PointF end, float y)
    {
        var dx = end.X - start.X;
        var dy = end.Y - start.Y;
        // A zero dx returns start.X. A zero dy (a flat edge) returns NaN because there is no
        // single crossing.
        if (MathUtil.IsZero(dx))
            return start.X;
        if (MathUtil.IsZero(dy))
            return float.NaN;

        var slope = dy / dx;
        return (y - start.Y) / slope + start.X;
    }

    private SurfaceCell GetCell(int index)
    {
        // Cells are created on first use, so only indices that received shapes get a group.
        if (cells[index] == null)
            cells[index] = new SurfaceCell();
        return cells[index];
    }

    private void CalculateValueRange()
    {
        foreach (ChartSeries series in chartData.GetSeries2())
        {
            for (var pointId = 0; pointId < series.GetPointCount(); pointId++)
            {
                var point = series.GetValues().GetPoint(pointId);
                // Empty points are ignored. If every point is empty, both values stay NaN and the
                // scan repeats on each getter call.
                if (DataPoint.IsEmpty(point))
                    continue;
                maxValue = float.IsNaN(maxValue) ? point.GetValue() : Math.Max(maxValue, point.GetValue());
                minValue = float.IsNaN(minValue) ? point.GetValue() : Math.Min(minValue, point.GetValue());
            }
        }
    }

    private float GetMaximum()
    {
        if (float.IsNaN(maxValue))
            CalculateValueRange();
        return maxValue;
    }

    private float GetMinimum()
    {
        if (float.IsNaN(minValue))
            CalculateValueRange();
        return minValue;
    }

    /// <summary>
    /// Group
    /// </summary>
    private sealed partial class SurfaceCell
    {
        private int seriesIndex;
        private int bandIndex;
        /// <summary>
        /// Each cell owns its own group, which RenderSeries attaches to the series group only when
        /// it has children.
        /// </summary>
        private readonly GroupShape4 group = new GroupShape4(null);
    }

    /// <summary>
    /// Model Node
    /// </summary>
    private struct Vertex
    {
        /// <summary>
        /// Value is the data height used for band clipping and shading. X and Y are the projected
        /// drawing position.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] public float Value;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] public float X;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] public float Y;

        public Vertex(PointF point, float value)
        {
            X = point.X;
            Y = point.Y;
            Value = value;
        }
    }
}
