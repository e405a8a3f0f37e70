/*
 * Builds drawing shapes for line decorations: a plain segment, or a band between two points drawn
 * as a rectangle plus zigzag or hatch strokes. The isOutside or isHorizontal flag picks the axis:
 * true measures and draws along X from the first point, false along Y. Each stroke is a flat array
 * of alternating x and y values, wrapped as one PathShape3 in a PathFigure.
 */
using System;
using System.Drawing;

internal static class LineBuilder
{
    internal static DrawingShape BuildLine(PointF start, PointF stop, float x, ColorValue2 lineStyle)
    {
        return BuildStyledLine(start, stop, new NodeWriter2(lineStyle, x));
    }

    internal static DrawingShape BuildStyledLine(PointF start, PointF stop, NodeWriter2 options)
    {
        // The static dbyc creates the segment between the two points, and the instance dbyc then
        // applies the options to it.
        DrawingShape constrainedCurve = DrawingShape.dbyc(start, stop);
        constrainedCurve.dbyc(options);
        return constrainedCurve;
    }

    internal static DrawingShape BuildStackedLine(PointF boxUpperLeft, PointF boxLowerLeft, float lineWidth, ColorValue2 lineStyle, bool isOutside, bool useStraight)
    {
        // The straight case draws one segment between the points with 0.5 and ignores lineWidth
        // and isOutside.
        if (useStraight)
        {
            return BuildLine(boxUpperLeft, boxLowerLeft, 0.5f, lineStyle);
        }

        DrawingShape constrainedCurve = new DrawingShape(new NodeWriter2(lineStyle, 0.25f));
        float num = GetSpan(boxUpperLeft, boxLowerLeft, isOutside);
        constrainedCurve.dbye().aeha().Add(CreateZigzag(boxUpperLeft, num, lineWidth, isOutside));
        AddRectangle(constrainedCurve, boxUpperLeft, num, lineWidth + 1.5f, isOutside);
        return constrainedCurve;
    }

    internal static DrawingShape BuildBracket(PointF upperLeft, PointF lowerLeft, float lineWidth, ColorValue2 lineStyle, bool isHorizontal)
    {
        DrawingShape constrainedCurve = new DrawingShape(new NodeWriter2(lineStyle));
        float num = GetSpan(upperLeft, lowerLeft, isHorizontal);
        PointF start;
        PointF stop;
        // The two zigzags start a quarter of lineWidth to either side of the band's axis, each
        // with half the segment length. For example, lineWidth 4 puts them 1 unit either side,
        // with segment 2.
        if (isHorizontal)
        {
            start = new PointF(upperLeft.X, upperLeft.Y - lineWidth * 0.25f);
            stop = new PointF(upperLeft.X, upperLeft.Y + lineWidth * 0.25f);
        }
        else
        {
            start = new PointF(upperLeft.X - lineWidth * 0.25f, upperLeft.Y);
            stop = new PointF(upperLeft.X + lineWidth * 0.25f, upperLeft.Y);
        }

        constrainedCurve.dbye().aeha().Add(CreateZigzag(start, num, lineWidth * 0.5f, isHorizontal));
        constrainedCurve.dbye().aeha().Add(CreateZigzag(stop, num, lineWidth * 0.5f, isHorizontal));
        AddRectangle(constrainedCurve, upperLeft, num, lineWidth + 1.5f, isHorizontal);
        return constrainedCurve;
    }

    private static PathFigure CreateZigzag(PointF origin, float length, float segmentLength, bool isHorizontal)
    {
        float num = segmentLength;
        PathFigure figure = new PathFigure();
        // Point count is the origin plus enough vertices to reach past length. Length 10 with
        // segment 4 gives 4 points: the origin, then vertices 2, 6 and 10 along the axis from it.
        int num2 = (int)(length / num) + 2;
        float[] array = new float[num2 * 2];
        array[0] = origin.X;
        array[1] = origin.Y;
        if (isHorizontal)
        {
            for (int i = 0; i < num2 - 1; i++)
            {
                array[i * 2 + 2] = origin.X + i * num + num / 2f;
                // MathUtil.efpg(i) decides which side of the axis each vertex sits on, half a
                // segment away, which forms the teeth.
                if (MathUtil.efpg(i))
                {
                    array[i * 2 + 3] = origin.Y + num / 2f;
                }
                else
                {
                    array[i * 2 + 3] = origin.Y - num / 2f;
                }
            }
        }
        else
        {
            for (int j = 0; j < num2 - 1; j++)
            {
                if (MathUtil.efpg(j))
                {
                    array[j * 2 + 2] = origin.X + num / 2f;
                }
                else
                {
                    array[j * 2 + 2] = origin.X - num / 2f;
                }

                array[j * 2 + 3] = origin.Y + j * num + num / 2f;
            }
        }

        PathShape3 shape = new PathShape3(array);
        figure.copk().Add(shape);
        return figure;
    }

    internal static DrawingShape BuildSideHatch(PointF boxUpperLeft, PointF boxLowerLeft, float lineWidth, ColorValue2 lineStyle, bool isOutside)
    {
        // num is lineWidth plus 3, and the strokes swing between num/2 on each side of the axis.
        float num = lineWidth + 3f;
        PointF point = ((!isOutside) ? new PointF(boxUpperLeft.X + num / 2f, boxUpperLeft.Y - num) : new PointF(boxUpperLeft.X - num, boxUpperLeft.Y + num / 2f));
        PathFigure item = new PathFigure();
        DrawingShape constrainedCurve = new DrawingShape(new NodeWriter2(lineStyle));
        constrainedCurve.dbye().aeha().Add(item);
        float num2 = GetSpan(boxUpperLeft, boxLowerLeft, isOutside);
        // Allows about two points per unit over the span plus num at each end. For lineWidth 1 and
        // span 10 that is (10 + 8) × 2 + 1 = 37 points.
        int num3 = (int)((num2 + num * 2f) * 2f) + 1;
        float[] array = new float[num3 * 2];
        array[0] = point.X;
        array[1] = point.Y;
        int num4 = 0;
        if (isOutside)
        {
            float num5 = point.X;
            float num6 = num5 + num;
            for (int j = 0; j < num3 - 1; j++)
            {
                // Indices cycle in fours: 0 and 1 sit on one side, 2 and 3 on the other. Each odd
                // index advances along the axis by NextStep, and the other side's position is kept
                // num ahead or behind. As a result, every change of side draws a stroke slanted by
                // num.
                if ((j & 2) == 2)
                {
                    if ((j & 1) == 1)
                    {
                        num6 += NextStep(ref num4);
                        num5 = num6 - num;
                    }

                    array[j * 2 + 2] = num6;
                    array[j * 2 + 3] = boxUpperLeft.Y - num / 2f;
                }
                else
                {
                    if ((j & 1) == 1)
                    {
                        num5 += NextStep(ref num4);
                        num6 = num5 + num;
                    }

                    array[j * 2 + 2] = num5;
                    array[j * 2 + 3] = boxUpperLeft.Y + num / 2f;
                }
            }
        }
        else
        {
            float num7 = point.Y;
            float num8 = num7 + num;
            for (int k = 0; k < num3 - 1; k++)
            {
                if ((k & 2) == 2)
                {
                    if ((k & 1) == 1)
                    {
                        num8 += NextStep(ref num4);
                        num7 = num8 - num;
                    }

                    array[k * 2 + 2] = boxUpperLeft.X - num / 2f;
                    array[k * 2 + 3] = num8;
                }
                else
                {
                    if ((k & 1) == 1)
                    {
                        num7 += NextStep(ref num4);
                        num8 = num7 + num;
                    }

                    array[k * 2 + 2] = boxUpperLeft.X + num / 2f;
                    array[k * 2 + 3] = num7;
                }
            }
        }

        PathShape3 item2 = new PathShape3(array);
        item.copk().Add(item2);
        AddRectangle(constrainedCurve, boxUpperLeft, num2, lineWidth, isOutside);
        return constrainedCurve;
    }

    private static float NextStep(ref int ptNum)
    {
        // Cycles over six calls: calls 1 to 4 return 0.75, call 5 returns 2.25, and call 6 returns
        // 2.25 and resets the counter. Each cycle therefore advances 7.5 units.
        ptNum++;
        if (ptNum % 5 == 0)
        {
            return 2.25f;
        }

        if (ptNum % 6 == 0)
        {
            ptNum = 0;
            return 2.25f;
        }

        return 0.75f;
    }

    private static void AddRectangle(DrawingShape curve, PointF boxUpperLeft, float textWidth, float lineWidth, bool isHorizontal)
    {
        RectangleF rect;
        if (isHorizontal)
        {
            // The rectangle is centered across the axis on the first point and runs textWidth
            // along it. For example, horizontal with lineWidth 2 at (0, 10) spans y from 9 to 11.
            rect = new RectangleF(boxUpperLeft.X, boxUpperLeft.Y - lineWidth / 2f, textWidth, lineWidth);
        }
        else
        {
            rect = new RectangleF(boxUpperLeft.X - lineWidth / 2f, boxUpperLeft.Y, lineWidth, textWidth);
        }

        curve.bcgk(PathData.aegy(rect));
    }

    private static float GetSpan(PointF pt1, PointF pt2, bool isHorizontal)
    {
        return Math.Abs(isHorizontal ? (pt2.X - pt1.X) : (pt2.Y - pt1.Y));
    }
}
