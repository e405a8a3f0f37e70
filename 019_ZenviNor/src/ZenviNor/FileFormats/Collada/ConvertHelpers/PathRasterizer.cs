/*
 * Rasterizes the shape store of a DrawingModel into a BitRaster built from a dpi and a scale, with
 * model coordinates mapped to raster cells as value*raster width/model precision. Render sets the
 * cursor and pen width, then, when CadSettings is enabled and the model cache is non-empty, runs
 * two steps in order. SnapIntervals shifts and resizes each cached interval toward whole raster
 * cells, and AlignShapes then moves shape coordinates that fall inside, or mirror, such intervals.
 * When smoothing is on, DrawShapes walks the store as a pen path: straight segments are sampled at
 * a fixed step, cubic curves at a fixed sample count, and each sample sets a pixel only if its
 * fractional cell position passes a per-direction threshold.
 */
namespace ZenviNor.FileFormats.Collada.ConvertHelpers
{
	using System;
	using ZenviNor.FileFormats.Collada.FileParser.Elements;
	using ZenviNor.FileFormats.Collada.FileParser.ElementsConverter.ElementGetters;

	/// <summary>
	/// class to rasterize the paths of a drawing model into a bit raster.
	/// </summary>
	internal sealed class PathRasterizer
    {
        /// <summary>
        /// Model, dpi and scale are fixed at construction; the model's shapes and intervals are
        /// changed in place by Render.
        /// </summary>
        private DrawingModel model;
        private int dpi;
        private double scaleFactor;

        /// <summary>
        /// create a new instance of class <c>PathRasterizer</c>.
        /// </summary>
        /// <param name="model">specify model</param>
        /// <param name="dpi">specify dpi</param>
        /// <param name="scale">specify scale</param>
        public PathRasterizer(DrawingModel model, int dpi, double scale)
        {
            this.model = model;
            this.dpi = dpi;
            scaleFactor = scale;
        }


        /// <summary>
        /// building.
        /// </summary>
        /// <returns>image</returns>
        public BitRaster Render()
        {
            // The raster's width is read back as the scale, so every conversion below is
            // value*scale/precision. Each value is truncated to int before the integer division by
            // the precision; minX 100, width 2 and precision 10 give (int)200/10 = 20.
            BitRaster image = new BitRaster(dpi, scaleFactor);
            int unit = model.GetPrecision();
            double scale = image.GetWidth();
            image.SetCursorX((int)(model.GetMinX() * scale) / unit);
            image.SetCursorY((int)(model.GetMaxY() * scale) / unit);
            image.SetPenWidth((int)(model.GetOffsetX() * scale) / unit);

            // Snapping must come before alignment, because AlignX adds the offsets that
            // SnapIntervals writes into ValueRange objects.
            if (CadSettings.GetInstance().IsEnabled())
            {
                if (model.GetCache().Count > 0)
                {
                    foreach (ItemCollection6 c in model.GetCache())
                        SnapIntervals(c, image);

                    AlignShapes(
                        model.GetShapes().GetStore());
                }
            }

            if (CadSettings.GetInstance().GetSmooth())
                DrawShapes(model.GetShapes(), image, unit, scale);

            return image;
        }

        /// <summary>doConvertSize.</summary>
        /// <param name="size">size.</param>
        /// <returns>double.</returns>
        public double ToPixels(double size)
        {
            // The scale is scaleFactor*dpi/72. The result is truncated to a whole number although
            // it is returned as double; scaleFactor 1, dpi 144, precision 10 and size 35 give
            // (int)(35*2/10) = 7.
            double scale = (double)scaleFactor * dpi / 72d;
            return (int)(size * scale / model.GetPrecision());
        }

        /// <summary>
        /// Draws the lines and curves of the shapes.
        /// </summary>
        /// <param name="shapes">the shapes.</param>
        /// <param name="im">the raster.</param>
        /// <param name="tu">the unit.</param>
        /// <param name="s">the scale.</param>
        private void DrawShapes(StateHolder shapes, BitRaster im, int tu, double s)
        {
            // The pen starts at (0,0), so a segment that comes before any CoordinatePoint is drawn
            // from the origin.
            double prevX = 0, prevY = 0;
            foreach (IGeometry item in shapes.GetStore())
            {
                // A CoordinatePoint only moves the pen without drawing; each later segment starts
                // where the previous item ended.
                if (item is CoordinatePoint point)
                {
                    prevX = point.GetX();
                    prevY = point.GetY();
                }

                if (item is Point2D2 bezierSegment)
                {
                    DrawLine(im, s, tu, prevX, prevY /*start */, bezierSegment.GetX(), bezierSegment.GetY());
                    prevX = bezierSegment.GetX();
                    prevY = bezierSegment.GetY();
                }

                if (item is Point2D5 bezierSegmentL)
                {
                    DrawLine(im, s, tu, prevX, prevY /*start */, bezierSegmentL.GetPosX(), bezierSegmentL.GetPosY());
                    prevX = bezierSegmentL.GetPosX();
                    prevY = bezierSegmentL.GetPosY();
                }

                // The curve starts at the pen position and uses the three stored points as
                // control, control and end, so the pen then moves to the third point.
                if (item is Triangle2D cubicBezier)
                {
                    DrawCubicCurve(im, s, tu, prevX, prevY /*start */, cubicBezier.GetX1(), cubicBezier.GetY1(), cubicBezier.GetX2(), cubicBezier.GetY2(), cubicBezier.GetX3(), cubicBezier.GetY3());
                    prevX = cubicBezier.GetX3();
                    prevY = cubicBezier.GetY3();
                }
            }
        }

        /// <summary>
        /// Draws a straight segment.
        /// </summary>
        /// <param name="raster">the raster.</param>
        /// <param name="scale">the scale.</param>
        /// <param name="unit">the unit.</param>
        /// <param name="startX">start x.</param>
        /// <param name="startY">start y.</param>
        /// <param name="endX">end x.</param>
        /// <param name="endY">end y.</param>
        private void DrawLine(BitRaster raster, double scale, int unit, double startX, double startY, double endX, double endY)
        {
            double prevX = 0, prevY = 0;
            int index = 0;

            double t, y;
            // Non-vertical segments are walked along x, with y interpolated linearly; vertical
            // ones are walked along y. The step is CadSettings' scale with the sign of the
            // direction, so it must be positive for the loop to reach the end. For a segment that
            // is a single point, the vertical loop runs once and plots nothing.
            if (startX != endX)
            {
                t = startX;
                while (endX > startX ? t <= endX : t >= endX)
                {
                    y = ((endY - startY) * ((t - startX) / (endX - startX))) + startY;
                    // The first two samples (index 0 and 1) only set the previous position, and
                    // plotting starts with the third. From 0 to 1 with step 0.25, the samples are
                    // 0, 0.25, 0.5, 0.75 and 1, and pixels are tested for 0.5, 0.75 and 1.
                    if (index > 1)
                        PlotLinePoint(raster, scale, unit, t, y, t > prevX, y > prevY);
                    prevX = t;
                    prevY = y;
                    index++;

                    t += endX > startX ? CadSettings.GetInstance().GetScale() : -CadSettings.GetInstance().GetScale();
                }

                return;
            }

            y = startY;
            while (endY > startY ? y <= endY : y >= endY)
            {
                if (index > 1)
                    PlotLinePoint(raster, scale, unit, startX, y, startX > prevX, y > prevY);
                prevX = startX;
                prevY = y;
                index++;

                y += endY > startY ? CadSettings.GetInstance().GetScale() : -CadSettings.GetInstance().GetScale();
            }
        }

        public void DrawCubicCurve(BitRaster raster, double scale, int unit, double x0, double y0, double x1, double y1, double x2, double y2, double x3, double y3)
        {
            double t, xt, yt;
            int index = 0;

            double startx = x0, starty = y0;
            double xc, xd, yc, yd;

            // The Bezier is turned into power form, x(t) = ax*t^3 + xd*t^2 + xc*t + x0, with xc =
            // 3(x1-x0), xd = 3(x2-x1)-xc and ax = x3-x0-xc-xd. At t=1 the sum gives x3, so the
            // last sample lands on the end point; y works the same way.
            xc = 3 * (x1 - startx);
            yc = 3 * (y1 - starty);
            xd = 3 * (x2 - x1) - xc;
            yd = 3 * (y2 - y1) - yc;

            double prevX = 0, prevY = 0;
            int steps0;
            double ax = x3 - startx - xc - xd;
            double ay = y3 - starty - yc - yd;
            steps0 = (int)CadSettings.GetInstance().GetMaxScale();
            // The number of samples comes from GetMaxScale, and t runs from 0 to 1 inclusive in
            // steps of 1/(steps-1); 5 samples give t = 0, 0.25, 0.5, 0.75 and 1. As with lines,
            // the first two samples are never plotted.
            double dtSteps = 1d / (steps0 - 1d);
            for (index = 0; index < steps0; index++)
            {
                t = index * dtSteps;
                xt = ax * Math.Pow(t, 3) + xd * Math.Pow(t, 2) + xc * t + startx;
                yt = ay * Math.Pow(t, 3) + yd * Math.Pow(t, 2) + yc * t + starty;

                if (index > 1)
                    PlotCurvePoint(raster, scale, unit, xt, yt, xt > prevX, yt > prevY);
                prevX = xt;
                prevY = yt;
            }
        }

        /// <summary>
        /// Sets a pixel of a straight segment.
        /// </summary>
        /// <param name="raster">the raster.</param>
        /// <param name="scale">the scale.</param>
        /// <param name="unit">the unit.</param>
        /// <param name="x">x.</param>
        /// <param name="y">y.</param>
        /// <param name="increasingX">whether x grows.</param>
        /// <param name="increasingY">whether y grows.</param>
        private static void PlotLinePoint(BitRaster raster, double scale, int unit, double x, double y, bool increasingX, bool increasingY)
        {
            // When verbose is set, both direction flags are inverted, so every sample uses the
            // thresholds of the opposite direction.
            if (CadSettings.GetInstance().GetVerbose())
            {
                increasingX = !increasingX;
                increasingY = !increasingY;
            }

            // The fractional parts are taken after truncation toward zero and made absolute, so
            // negative coordinates yield a positive fraction as well. Example with both directions
            // increasing: 5.3 and 2.4 give fractions 0.3 > 0.2 and 0.4 < 0.5, so pixel (5,2) is
            // set.
            double temp0 = x * scale / unit;
            double temp1 = y * scale / unit;
            double tempx = Math.Abs(temp0 - (int)temp0);
            double tempy = Math.Abs(temp1 - (int)temp1);
            //  результат проверки попадания точки в тот или иной квадрант (+,+ или -,-)
            if (increasingY && increasingX)
            {
                if (tempx > 0.2 && tempy < 0.5)
                    raster.SetPixel((int)temp0, (int)temp1);
            }
            else if (increasingY && !increasingX)
            {
                if (tempx > 0.3 && tempy > 0.5)
                    raster.SetPixel((int)temp0, (int)temp1);
            }
            else if (!increasingY && increasingX)
            {
                if (tempx < 0.7 && tempy < 0.5)
                    raster.SetPixel((int)temp0, (int)temp1);
            }
            else if (!increasingY && !increasingX)
            {
                if (tempx < 0.9 && tempy > 0.5)
                    raster.SetPixel((int)temp0, (int)temp1);
            }
        }

        private static void PlotCurvePoint(BitRaster raster, double scale, int unit, double x, double y, bool increasingX, bool increasingY)
        {
            if (CadSettings.GetInstance().GetVerbose())
            {
                increasingX = !increasingX;
                increasingY = !increasingY;
            }

            // Same mapping as PlotLinePoint, but with curve-specific fraction thresholds for each
            // direction pair.
            double temp0 = x * scale / unit;
            double temp1 = y * scale / unit;
            double tempx = Math.Abs(temp0 - (int)temp0);
            double tempy = Math.Abs(temp1 - (int)temp1);
            //  результат проверки попадания точки в тот или иной квадрант (+,+ или -,-)
            if (increasingY && increasingX)
            {
                if (tempx > 0.2 && tempy < 0.3)
                    raster.SetPixel((int)temp0, (int)temp1);
                else if (tempx > 0.5 && tempy < 0.3)
                    raster.SetPixel((int)temp0, (int)temp1 + 1);
            }
            else if (increasingY && !increasingX)
            {
                if (tempx > 0.5 && tempy > 0.5)
                    raster.SetPixel((int)temp0, (int)temp1);
            }
            else if (!increasingY && increasingX)
            {
                if (tempx < 0.7 && tempy < 0.5)
                    raster.SetPixel((int)temp0, (int)temp1);
            }
            else if (!increasingY && !increasingX)
            {
                if (tempx < 0.6 && tempy > 0.5)
                    raster.SetPixel((int)temp0, (int)temp1);
            }
        }

        /// <summary>
        /// For each shape with an interval collection, y is aligned before x, and the new y is
        /// passed to AlignX, which matches partner shapes on y. Shapes whose collection is null
        /// keep their coordinates. For Triangle2D all three points are aligned in turn.
        /// </summary>
        private void AlignShapes(AcukCollection shapes)
        {
            CoordinatePoint line = null;
            Point2D2 bezierSegment = null;
            Point2D5 bezierSegmentL = null;
            Triangle2D cubicBezier = null;
            foreach (var item in shapes)
            {
                line = item as CoordinatePoint;
                if (line != null)
                {
                    if (line.GetAppearance() == null)
                        continue;

                    line.SetY(AlignY(line, line.GetAppearance(), line.GetY()));
                    line.SetX(AlignX(line, line.GetAppearance(), line.GetX(), line.GetY(), model.GetShapes().GetStore()));
                    continue;
                }

                bezierSegment = item as Point2D2;
                if (bezierSegment != null)
                {
                    if (bezierSegment.GetOwner() == null)
                        continue;

                    bezierSegment.SetY(AlignY(bezierSegment, bezierSegment.GetOwner(), bezierSegment.GetY()));
                    bezierSegment.SetX(AlignX(bezierSegment, bezierSegment.GetOwner(), bezierSegment.GetX(), bezierSegment.GetY(), model.GetShapes().GetStore()));
                    continue;
                }

                cubicBezier = item as Triangle2D;
                if (cubicBezier != null)
                {
                    if (cubicBezier.GetStyle() == null)
                        continue;
                    cubicBezier.SetY1(AlignY(cubicBezier, cubicBezier.GetStyle(), cubicBezier.GetY1()));
                    cubicBezier.SetX1(AlignX(cubicBezier, cubicBezier.GetStyle(), cubicBezier.GetX1(), cubicBezier.GetY1(), model.GetShapes().GetStore()));
                    cubicBezier.SetY2(AlignY(cubicBezier, cubicBezier.GetStyle(), cubicBezier.GetY2()));
                    cubicBezier.SetX2(AlignX(cubicBezier, cubicBezier.GetStyle(), cubicBezier.GetX2(), cubicBezier.GetY2(), model.GetShapes().GetStore()));
                    cubicBezier.SetY3(AlignY(cubicBezier, cubicBezier.GetStyle(), cubicBezier.GetY3()));
                    cubicBezier.SetX3(AlignX(cubicBezier, cubicBezier.GetStyle(), cubicBezier.GetX3(), cubicBezier.GetY3(), model.GetShapes().GetStore()));

                    continue;
                }

                bezierSegmentL = item as Point2D5;
                if (bezierSegmentL != null)
                {
                    if (bezierSegmentL.GetLayer() == null)
                        continue;

                    bezierSegmentL.SetPosY(AlignY(bezierSegmentL, bezierSegmentL.GetLayer(), bezierSegmentL.GetPosY()));
                    bezierSegmentL.SetPosX(AlignX(bezierSegmentL, bezierSegmentL.GetLayer(), bezierSegmentL.GetPosX(), bezierSegmentL.GetPosY(), model.GetShapes().GetStore()));
                }
            }
        }

        /// <summary>
        /// Moves an x coordinate out of the taken intervals.
        /// </summary>
        /// <param name="shape">the shape.</param>
        /// <param name="takenIntervals">the taken intervals.</param>
        /// <param name="x">the x coordinate.</param>
        /// <param name="y">the y coordinate.</param>
        /// <param name="shapes">all shapes.</param>
        private double AlignX(IGeometry shape, ItemCollection6 takenIntervals, double x, double y, AcukCollection shapes)
        {
            // Only ValueRange entries count, and the first interval that applies decides the
            // result. An x inside a range is clamped with that range's offset. If no interval
            // applies, x comes back unchanged.
            foreach (object item in takenIntervals)
            {
                ValueRange interval = item as ValueRange;
                if (interval == null)
                    continue;

                if (interval.IsWithinRange(x))
                {
                    double returnValue = interval.ClampWithOffset(x);

                    return returnValue;
                }

                // With the grid shown, a partner is looked for among the other point shapes: one
                // at the same y within Step, on the opposite side of the interval, at the same
                // absolute distance from it. Range 10..14 with x = 8 (before, 2) pairs with a
                // point at x = 16 (after, 2). The partner's x is moved by the interval offset as a
                // side effect, the result is x plus that offset, and the first match ends the
                // search.
                if (CadSettings.GetInstance().GetShowGrid())
                {
                    GetDistanceOutside(interval, x, out double alterCoord, out bool mult);
                    foreach (var secondItem2 in shapes)
                    {
                        if (secondItem2 == shape)
                            continue;

                        if (secondItem2 is CoordinatePoint point)
                        {
                            if (FloatComparer.AlmostEquals(y, point.GetY(), CadSettings.GetInstance().GetStep()) == false)
                                continue;

                            GetDistanceOutside(interval, point.GetX(), out double alterCoord2, out bool mult2);
                            if (mult == mult2)
                                continue;

                            if (FloatComparer.AlmostEquals(Math.Abs(alterCoord), Math.Abs(alterCoord2), CadSettings.GetInstance().GetStep()) == false)
                                continue;

                            point.SetX(point.GetX() + interval.GetOffset());
                            double resValue1 = x + interval.GetOffset();

                            return resValue1;
                        }

                        if (secondItem2 is Point2D2 secondItem1)
                        {
                            if (FloatComparer.AlmostEquals(y, secondItem1.GetY(), CadSettings.GetInstance().GetStep()) == false)
                                continue;

                            GetDistanceOutside(interval, secondItem1.GetX(), out double alterCoord2, out bool mult2);
                            if (mult == mult2)
                                continue;

                            if (FloatComparer.AlmostEquals(Math.Abs(alterCoord), Math.Abs(alterCoord2), CadSettings.GetInstance().GetStep()) == false)
                                continue;

                            secondItem1.SetX(secondItem1.GetX() + interval.GetOffset());
                            double resValue1 = x + interval.GetOffset();

                            return resValue1;
                        }

                        // Triangle2D and other kinds are never used as partners; only
                        // CoordinatePoint, Point2D2 and Point2D5 are checked.
                        if ((secondItem2 is Point2D5 secondItem3) is false)
                            continue;

                        if ((FloatComparer.AlmostEquals(y, secondItem3.GetPosY(), CadSettings.GetInstance().GetStep()) is false))
                            continue;

                        GetDistanceOutside(interval, secondItem3.GetPosX(), out double alterCoord3, out bool mult3);
                        if (mult == mult3)
                            continue;

                        if ((FloatComparer.AlmostEquals(Math.Abs(alterCoord), Math.Abs(alterCoord3), CadSettings.GetInstance().GetStep()) is false))
                            continue;

                        secondItem3.SetPosX(secondItem3.GetPosX() + interval.GetOffset());
                        double resValue2 = x + interval.GetOffset();

                        return resValue2;
                    }
                }
            }
            return x;
        }

        private static void GetDistanceOutside(ValueRange range, double value, out double distance, out bool before)
        {
            // For start 10 and length 4: value 8 gives before = true and distance 2; value 16
            // gives 16-14 = 2. A value inside the range gives a negative distance, for example 12
            // gives -2.
            before = false;
            double posAfterMove = value;
            if (posAfterMove < range.GetStart())
            {
                before = true;
                distance = range.GetStart() - value;
                return;
            }

            distance = value - (range.GetStart() + range.GetLength());
        }

        /// <summary>
        /// Moves a y coordinate out of the taken intervals.
        /// </summary>
        /// <param name="shape">the shape.</param>
        /// <param name="takenIntervals">the taken intervals.</param>
        /// <param name="y">the y coordinate.</param>
        /// <returns>
        /// resY2.
        /// </returns>
        private static double AlignY(IGeometry shape, ItemCollection6 takenIntervals, double y)
        {
            // Unlike AlignX, only ValueRange2 entries are used here, and the first one containing
            // y clamps it.
            foreach (object freeInterval in takenIntervals)
            {
                if (!(freeInterval is ValueRange2 interval))
                    continue;

                if (interval.ContainsValue(y))
                {
                    double resY2 = interval.ClampToRange(y);
                    return resY2;
                }
            }

            return y;
        }

        private void SnapIntervals(ItemCollection6 takenIntervals, BitRaster raster)
        {
            foreach (object item1 in takenIntervals)
            {
                ValueRange2 rectangular = item1 as ValueRange2;
                var item = item1 as ValueRange;
                if (rectangular != null)
                {
                    // unitConv is the size of one raster cell in model units; precision 10 and
                    // width 2 give 5.
                    int unit = model.GetPrecision();
                    double scale = raster.GetWidth();
                    double unitConv = unit / scale;

                    // тут мы переводим координаты квадрата в нашу систему координат
                    double startRectangleConvX = rectangular.GetInitialStart() * scale / unit;
                    double roundStartRectangleConvX = Math.Round(startRectangleConvX);
                    double endRectangleConvX = (rectangular.GetInitialStart() + rectangular.GetLength()) * scale / unit;
                    double roundEndRectangleConvX = Math.Round(endRectangleConvX);
                    double delta = CadSettings.GetInstance().GetTolerance();

                    double delta2;
                    bool sizeChanged = false;
                    // Whichever edge, start or end, is nearer to a whole cell is snapped. Example
                    // with start 12, length 8, precision 10 and width 2: the start maps to 2.4,
                    // which is 0.4 away from a whole cell, and the end maps to 4.0, which is 0
                    // away. The end is therefore snapped: start = 10*4/2 - 8 - tolerance = 12 -
                    // tolerance, and the offset is -tolerance. Math.Round rounds halves to even.
                    if (Math.Abs(startRectangleConvX - roundStartRectangleConvX) <
                        Math.Abs(endRectangleConvX - roundEndRectangleConvX))
                    {
                        delta2 = delta;

                        if (rectangular.GetLength() < 0)
                            delta2 = -delta2;

                        rectangular.SetStart(unit * roundStartRectangleConvX / scale + delta2);
                        rectangular.SetOffset(rectangular.GetStart() - rectangular.GetInitialStart());

                        sizeChanged = true;
                    }
                    else
                    {
                        if (rectangular.GetLength() > 0)
                            delta2 = -delta;
                        else
                            delta2 = delta;

                        rectangular.SetStart(unit * roundEndRectangleConvX / scale - rectangular.GetLength() + delta2);
                        rectangular.SetOffset(rectangular.GetStart() - rectangular.GetInitialStart());

                        sizeChanged = false;
                    }

                    // With snapping on, a range longer than one cell whose length is less than
                    // half a cell above a whole number of cells is cut to that many cells minus
                    // Step. Length 11 with 5-unit cells gives koef 2, and 11-10 = 1 < 2.5, so the
                    // length becomes 10 - Step. If the end edge was snapped, the start moves by
                    // the length change so that the end stays in place.
                    double heigh2 = unitConv;
                    if (CadSettings.GetInstance().GetSnap() && Math.Abs(rectangular.GetInitialLength()) > heigh2)
                    {
                        int koef = (int)(rectangular.GetInitialLength() / heigh2);

                        if (koef > 0 && rectangular.GetInitialLength() - (koef * heigh2) < heigh2 / 2)
                        {
                            rectangular.SetLength(koef * heigh2 - CadSettings.GetInstance().GetStep());
                            if (rectangular.GetInitialLength() < 0)
                                rectangular.SetLength(-rectangular.GetLength());
                            if (!sizeChanged)
                            {
                                double sortDelta = rectangular.GetInitialLength() - rectangular.GetLength();
                                if (sortDelta < 0)
                                    sortDelta = -sortDelta;
                                rectangular.SetStart(rectangular.GetStart() + (rectangular.GetInitialLength() > 0 ? sortDelta : -sortDelta));
                            }
                        }
                    }
                    continue;
                }

                // Plain ValueRange entries follow the same rules, with GetStart as the original
                // start, GetStep as the length that is snapped and written, SetCurrent for the new
                // start, and GetLength for the snap test.
                if (item == null)
                    continue;

                int unit1 = model.GetPrecision();
                double scale1 = raster.GetWidth();
                double unitConv1 = unit1 / scale1;

                // тут мы переводим координаты квадрата в нашу систему координат
                double startRectangleConvX1 = item.GetStart() * scale1 / unit1;
                double roundStartRectangleConvX1 = Math.Round(startRectangleConvX1);
                double endRectangleConvX1 = (item.GetStart() + item.GetStep()) * scale1 / unit1;
                double roundEndRectangleConvX1 = Math.Round(endRectangleConvX1);
                double delta1 = CadSettings.GetInstance().GetTolerance();

                bool sizeChanged1 = false;
                if (Math.Abs(startRectangleConvX1 - roundStartRectangleConvX1) <
                    Math.Abs(endRectangleConvX1 - roundEndRectangleConvX1))
                {
                    if (item.GetStep() < 0)
                        delta1 = -delta1;

                    item.SetCurrent(unit1 * roundStartRectangleConvX1 / scale1 + delta1);
                    item.SetOffset(item.GetCurrent() - item.GetStart());

                    sizeChanged1 = true;
                }
                else
                {
                    if (item.GetStep() > 0)
                        delta1 = -delta1;

                    item.SetCurrent(unit1 * roundEndRectangleConvX1 / scale1 - item.GetStep() + delta1);
                    item.SetOffset(item.GetCurrent() - item.GetStart());

                    sizeChanged1 = false;
                }

                double width = unitConv1;
                if (CadSettings.GetInstance().GetSnap() && Math.Abs(item.GetLength()) > width)
                {
                    int koef = (int)(item.GetLength() / width);

                    if (koef > 0 && item.GetLength() - (koef * width) < width / 2)
                    {
                        item.SetStep(koef * width - CadSettings.GetInstance().GetStep());
                        if (item.GetLength() < 0)
                            item.SetStep(-item.GetStep());

                        if (!sizeChanged1)
                        {
                            double temp = item.GetLength() - item.GetStep();
                            if (temp < 0)
                                temp = -temp;
                            item.SetCurrent(item.GetCurrent() + (item.GetLength() > 0 ? temp : -temp));
                        }
                    }
                }
            }
        }
    }
}
