/*
 * Holds four independent helpers. BitRowConverter derives two byte counts from a bitmap's point
 * width and pads blocks up to the upper count. RadialGradientBuilder turns a GradientFill into a
 * GradientBrush: it moves the end offset to a focus point and builds a circle path around the
 * start offset. It then scales that path about its center until it reaches every corner of the
 * bounds and remaps the color stops to match. KeyedBitmapData keeps a ThreePartKey beside its base
 * data, and NodeConsumer appends fixed sets of Keyframe annotations to a LayoutNode10.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class BitRowConverter
{
    private Container _bitmap;
    private int _width;
    private int _lower;
    private int _upper;

    public BitRowConverter()
    {
    }

    public void Initialize(bool bWhite, Container aBitmap)
    {
        _bitmap = aBitmap;
        _width = _bitmap.bdzr().edmp();
        // Both counts come from one width, with the two formulas swapped by the flag. For width
        // 10, (10 + 7) / 8 = 2 bytes hold all points and (10 - 1) / 8 = 1 is the byte holding the
        // last point. With bWhite false, lower is 2 and upper 1; with true they trade places.
        this.SetLower(CalculateLower(_width, bWhite));
        this.SetUpper(CalculateUpper(_width, bWhite));
    }

    public int GetLower()
    {
        return _lower;
    }

    private void SetLower(int value)
    {
        _lower = value;
    }

    public int GetUpper()
    {
        return _upper;
    }

    private void SetUpper(int value)
    {
        _upper = value;
    }

    private static int CalculateLower(int nPoints, bool bInverted)
    {
        if (!bInverted)
        {
            return ((nPoints + 7) / 8);
        }
        return ((nPoints - 1) / 8);
    }

    private static int CalculateUpper(int nPoints, bool bInverted)
    {
        if (!bInverted)
        {
            return ((nPoints - 1) / 8);
        }
        return ((nPoints + 7) / 8);
    }

    public DataBlock3 CreateBlock(byte[] c, int nStart, int nSize)
    {
        return new DataBlock3(1, c, nStart, nSize);
    }

    public int FillRemainder(DataBlock3 block, byte[] s, int i)
    {
        // The missing byte count is the upper value minus block.edms(). Array.Clear throws on a
        // negative count, so edms() must not exceed GetUpper(). Then i moves past the zeroed bytes
        // before edmo gets it.
        int nBytesLeft = this.GetUpper() - block.edms();
        Array.Clear(s, i, nBytesLeft);
        i += nBytesLeft;
        block.edmo(s, i);
        return this.GetUpper();
    }

    public DataBlock3 Finish(DataBlock3 block)
    {
        return block.edmo(_bitmap.bdzs(), _bitmap.bdzr());
    }
}

/// <summary>
/// Utilities for shading.</summary>
internal static class RadialGradientBuilder
{
    /// <summary>
    /// Builds path gradient shading for the specified rectangle with the specified shading info.</summary>
    public static GradientBrush BuildTextOutline(GradientFill fill, RectangleF bounds)
    {
        fill = fill.Transform(bounds);
        GradientBrush brush;
        float radius;
        AffineMatrix matrix;
        PathFigure figure;
        PointF centerPoint;
        Brush4 brushPath = new Brush4();
        figure = new PathFigure();
        // The focus point is computed from the unmodified offsets, then clamped through
        // ClampPointAlongRay from the start offset with the end scale and factor 1.
        fill.SetEndOffset(GetFocusPoint(fill));
        float height;
        PointF[] points;
        float maxScale;
        PointF clampedPoint = GeometryHelper2.ClampPointAlongRay(fill.GetStartOffset().bxfa(), fill.GetEndScale().dhgz(), fill.GetEndOffset().bxfa(), 1f);
        fill.SetEndOffset(new BytesUtil(clampedPoint));
        // The circle's bounding square has side twice the end scale and is centered on the start
        // offset: start (10, 20) with end scale 5 gives the rectangle (5, 15, 10, 10).
        height = fill.GetEndScale().dhgz() * 2;
        float x = fill.GetStartOffset().bxfb().dhgz() - fill.GetEndScale().dhgz();
        float y = fill.GetStartOffset().bxfc().dhgz() - fill.GetEndScale().dhgz();
        RectangleF rectangle = new RectangleF(x, y, height, height);
        figure.eqjr(new ArcGeometry2(rectangle));
        figure.eqjs(true);
        brushPath.cmct().Add(figure);
        brush = CreateBrush(fill, brushPath);
        ApplyTransform(fill, brush);
        // radius starts at 1, so the path is never shrunk. Each corner of bounds with a larger
        // scale raises it, ending at the factor needed for the farthest corner.
        radius = 1f;
        points = GeometryHelper2.RectangleCorners(bounds);
        for (int i = 0; i < points.Length; i++)
        {
            maxScale = GetScaleForPoint(brush, points[i]);
            if (maxScale > radius)
            {
                radius = maxScale;
            }
        }
        matrix = new AffineMatrix();
        centerPoint = brush.bkex();
        // Translate to the origin, scale, then translate back, all appended, so the path grows
        // about the brush center rather than about the origin.
        matrix.Translate(-centerPoint.X, -centerPoint.Y, MatrixOrder.Append);
        matrix.Scale(radius, radius, MatrixOrder.Append);
        centerPoint = brush.bkex();
        matrix.Translate(centerPoint.X, centerPoint.Y, MatrixOrder.Append);
        brush.etyw(ScaleStops(fill.etyw(), radius, fill.GetStartScale().dhgz() / fill.GetEndScale().dhgz(), fill.ecdq()));
        brush.bkew().cmcr(matrix);
        return brush;
    }

    private static BytesUtil GetFocusPoint(GradientFill fill)
    {
        float distX = fill.GetEndOffset().bxfb().dhgz() - fill.GetStartOffset().bxfb().dhgz();
        float distY = fill.GetEndOffset().bxfc().dhgz() - fill.GetStartOffset().bxfc().dhgz();
        if (MathUtil.adyg(distX) && MathUtil.adyg(distY))
            return fill.GetEndOffset();
        // distX and distY run from the start offset to the end offset. The early return above
        // keeps this distance from being zero in the divisions below.
        float distance = (float)System.Math.Sqrt((double)(distX * distX + distY * distY));
        float ratio = fill.GetStartScale().dhgz() / fill.GetEndScale().dhgz();
        // Example: start scale 1, end scale 2 and distance 3 give ratio 0.5 and offset (0.5*(3+2)
        // - 1) / 0.5 = 3. The focus then lies 3 units past the end offset in the start-to-end
        // direction. Equal scales make 1 - ratio zero, so the end scale is used as the offset then.
        float offset = MathUtil.adyg(1 - ratio) ? fill.GetEndScale().dhgz() : (ratio * (distance + fill.GetEndScale().dhgz()) - fill.GetStartScale().dhgz()) / (1 - ratio);
        float cosA = distX / distance;
        float sinA = distY / distance;
        float x = fill.GetEndOffset().bxfb().dhgz() + cosA * offset;
        float y = fill.GetEndOffset().bxfc().dhgz() + sinA * offset;
        return new BytesUtil(x, false, y, false);
    }

    private static GradientBrush CreateBrush(GradientFill info, Brush4 path)
    {
        // Arrays are copied with Clone and each stop through bobx, so the brush gets its own
        // arrays and the stops rescaled later do not land in the fill's arrays.
        GradientBrush shading = new GradientBrush(path, info.GetEndOffset().bxfa());
        if (info.etyy() != null)
            shading.etyx((float[])info.etyy().Clone());
        if (info.etyx() != null)
            shading.etyw((float[])info.etyx().Clone());
        if (info.etyw() != null)
        {
            shading.etyw(new GradientStop2[info.etyw().Length]);
            for (int i = 0; i < info.etyw().Length; i++)
                shading.etyw()[i] = info.etyw()[i].bobx();
        }
        return shading;
    }

    private static GradientStop2[] ScaleStops(GradientStop2[] stops, float radius, float ratio, WrapMode wrapMode)
    {
        List<GradientStop2> newStops;
        float deltaPos;
        bool checkFirstStopDesc, isFlipWrapMode;
        // Flip modes and Tile repeat bands until position 1, with flip modes alternating stop
        // order per band. Clamp and any other mode lay down one band and then pad the ends.
        switch (wrapMode)
        {
            case WrapMode.TileFlipX:
            case WrapMode.TileFlipY:
            case WrapMode.TileFlipXY:
                isFlipWrapMode = true;
                checkFirstStopDesc = false;
                break;
            case WrapMode.Tile:
                isFlipWrapMode = false;
                checkFirstStopDesc = false;
                break;
            case WrapMode.Clamp:
            default:
                isFlipWrapMode = false;
                checkFirstStopDesc = true;
                break;
        }
        const int capacity = 1;
        int stopsLength = stops.Length;
        newStops = new List<GradientStop2>(((checkFirstStopDesc) ? capacity : (int)radius) * stopsLength);
        // Each band spans (1 - ratio) / radius and the first starts at ratio / radius. Example:
        // ratio 0.25 and radius 2 give width 0.375 and bands starting at 0.125, 0.5 and 0.875. The
        // last band reaches 1.25, so its stops are clamped to 1 in AppendStops.
        deltaPos = (1f - ratio) / radius;
        float startPos = ratio / radius;
        bool reversedOrder = false;
        bool finished = false;
        // With clamping, finished is set after the first pass, so exactly one band is added.
        // Otherwise the loop runs while the next band starts below 1.
        while (checkFirstStopDesc ? !finished : startPos < 1)
        {
            float endPos = startPos + deltaPos;
            AppendStops(newStops, stops, reversedOrder, deltaPos, startPos, endPos);
            finished = true;
            startPos = endPos;
            reversedOrder = isFlipWrapMode && !reversedOrder;
        }
        if (checkFirstStopDesc)
        {
            // Copies of the last and first stops are added at 1 and 0 when the band stops short of
            // them, so the clamped result covers the whole range with its end colors.
            GradientStop2 newLastStop = newStops[newStops.Count - 1].bobx();
            if (newLastStop.bobw() < 1)
            {
                newLastStop.bobv(1f);
                newStops.Add(newLastStop);
            }
            GradientStop2 newFirstStop = newStops[0].bobx();
            if (newFirstStop.bobw() > 0)
            {
                newFirstStop.bobv(0f);
                newStops.Insert(0, newFirstStop);
            }
        }
        else
        {
            if (ratio > 0)
            {
                // Bands between 0 and ratio / radius run toward 0. Outside flip modes
                // reversedOrder stays true, so each inner band keeps the color direction of the
                // outer bands; in flip modes it starts false and alternates.
                reversedOrder = !isFlipWrapMode;
                startPos = ratio / radius;
                while (startPos > 0)
                {
                    float endPos = startPos - deltaPos;
                    AppendStops(newStops, stops, reversedOrder, deltaPos, startPos, endPos);
                    startPos = endPos;
                    reversedOrder = !isFlipWrapMode || !reversedOrder;
                }
            }
        }

        InvertStops(newStops);
        return newStops.ToArray();
    }

    private static void AppendStops(List<GradientStop2> newStops, GradientStop2[] stops, bool reversedOrder, float deltaPos, float startPos, float endPos)
    {
        float stopPos;
        GradientStop2 newStop;
        int stopIndex;
        GradientStop2 prevStop, nextStop;
        int stopCount = stops.Length;
        bool startLess = startPos > endPos;
        for (stopIndex = 0; stopIndex < stopCount; stopIndex++)
        {
            int orderedStopIndex = reversedOrder ? (stopCount - stopIndex - 1) : stopIndex;
            newStop = stops[orderedStopIndex].bobx();
            stopPos = newStop.bobw();
            // A reversed band reads stops from last to first and uses 1 - position, so its colors
            // run backwards across the same width.
            if (reversedOrder)
                stopPos = 1f - newStop.bobw();
            stopPos *= deltaPos;
            // With a band from 0.5 of width 0.375, a stop at 0.5 lands at 0.5 + 0.5 * 0.375 =
            // 0.6875. Bands toward 0 subtract instead, and their stops are inserted at the front
            // so the list stays ordered.
            stopPos = startPos + (startLess ? -stopPos : stopPos);
            if (startLess)
            {
                // A stop past 0 is set to 0 and gets ahll of the front stop's and its own values,
                // weighted by the front stop's distance to 0 over its distance to the overshoot.
                // newStops must already hold a stop here.
                if (stopPos < 0)
                {
                    prevStop = newStops[0];
                    newStop.bobv(ColorInterpolator.ahll(prevStop.bobv(), newStop.bobv(), prevStop.bobw() / (prevStop.bobw() - stopPos)));
                    stopPos = 0;
                }
                newStop.bobv(stopPos);
                newStops.Insert(0, newStop);
            }
            else
            {
                // With the last stop at 0.875 and this one at 1.25 the weight is (1 - 0.875) /
                // (1.25 - 0.875) = 1/3 before the position becomes 1. Later stops in the band then
                // see a last stop at 1 and get weight 0.
                if (stopPos > 1)
                {
                    nextStop = newStops[newStops.Count - 1];
                    newStop.bobv(ColorInterpolator.ahll(nextStop.bobv(), newStop.bobv(), (1f - nextStop.bobw()) / (stopPos - nextStop.bobw())));
                    stopPos = 1;
                }
                newStop.bobv(stopPos);
                newStops.Add(newStop);
            }
        }
    }

    private static void InvertStops(List<GradientStop2> newStops)
    {
        // Reversing before mirroring keeps the list ascending: stops at 0.2 and 0.7 become 0.3 and
        // 0.8 in that order.
        newStops.Reverse();
        for (int i = 0; i < newStops.Count; i++)
        {
            GradientStop2 stop = newStops[i];
            stop.bobv(1f - stop.bobw());
        }
    }

    private static float GetScaleForPoint(GradientBrush shape, PointF point)
    {
        PointFCollection borderPoints;
        float minLength;
        float len;
        int j;
        borderPoints = PathIntersector.dvto(shape.bkew(), shape.bkex(), point);
        // Without border points from dvto the scale is 1, which cannot raise the radius in
        // BuildTextOutline.
        if (borderPoints.Count() == 0)
        {
            return 1;
        }
        minLength = float.MaxValue;
        for (j = 0; j < borderPoints.Count(); j++)
        {
            len = GeometryHelper2.PointDistance(shape.bkex(), borderPoints[j]);
            if (len < minLength)
            {
                minLength = len;
            }
        }
        // Uses the nearest border point: a corner 30 units from the center with the nearest border
        // 10 away gives 3.
        return GeometryHelper2.PointDistance(shape.bkex(), point) / minLength;
    }

    private static void ApplyTransform(GradientFill info, GradientBrush shading)
    {
        if (AffineMatrix.IsNullOrIdentity(info.ecdp()))
            return;
        // The matrix is applied to the path and the transformed center goes to bkew; ecdp is then
        // set to null on the brush.
        shading.bkew().cmcr(info.ecdp());
        shading.bkew(info.ecdp().TransformPoint(shading.bkex()));
        shading.ecdp(null);
    }
}

internal sealed class KeyedBitmapData : BitmapData2
{
    private readonly ThreePartKey _key;

    /// <summary>
    /// The base receives the key's first part eugp() minus one, while the whole key is kept for
    /// GetDocument.
    /// </summary>
    public KeyedBitmapData(RandomSource source, ThreePartKey key) : base(source, key.GetFirstPart().eugp() - 1)
    {
        _key = key;
    }

    public ThreePartKey GetDocument()
    {
        return _key;
    }
}

internal static class NodeConsumer
{
    public static void AddDefaultKeys(LayoutNode10 node)
    {
        node.Annotations.Add(CreateKeyframe(FormatCode.AlignForegroundImage, 0f));
        node.Annotations.Add(CreateKeyframe(FormatCode.EditContext, 0f));
    }

    public static void AddFullTrack(LayoutNode10 node)
    {
        node.Annotations.Add(CreateKeyframe(FormatCode.AlignForegroundImage, 100f));
        node.Annotations.Add(CreateKeyframe(FormatCode.EditContext, 100f));
        node.Annotations.Add(CreateKeyframe(FormatCode.ContainsAllFrameRows, 36f));
        node.Annotations.Add(CreateKeyframe(FormatCode.HandleTitlePage, FormatCode.ContainsAllFrameRows, 0.78f));
        node.Annotations.Add(CreateKeyframe(FormatCode.ContainsBookmarksAlways, FormatCode.ContainsAllFrameRows, 0.56f));
        node.Annotations.Add(CreateKeyframe(FormatCode.DefaultFrameWidth, FormatCode.ContainsAllFrameRows, 0.56f));
        node.Annotations.Add(CreateKeyframe(FormatCode.FormatRowOfTable, FormatCode.ContainsAllFrameRows, 0.56f));
        node.Annotations.Add(CreateKeyframe(FormatCode.AddTextboxData, FormatCode.ContainsAllFrameRows, 0.56f));
    }

    public static void AddExtendedTrack(LayoutNode10 node)
    {
        node.Annotations.Add(CreateKeyframe(FormatCode.AlignForegroundImage, 0f));
        node.Annotations.Add(CreateKeyframe(FormatCode.EditContext, 0f));
        node.Annotations.Add(CreateKeyframe(FormatCode.NextFrame, 0f));
        node.Annotations.Add(CreateKeyframe(FormatCode.UpdateDropCap, 0f));
        node.Annotations.Add(CreateKeyframe(FormatCode.GetFrameWrapType, 0f));
        node.Annotations.Add(CreateKeyframe(FormatCode.UpdateTextboxFrame, 0f));
        node.Annotations.Add(CreateKeyframe(FormatCode.GetPageAuthorization, FormatCode.FormatParagraph, 0.22f));
        node.Annotations.Add(CreateKeyframe(FormatCode.FormatTableCell, FormatCode.FormatParagraph, 0.25f));
        node.Annotations.Add(CreateKeyframe(FormatCode.FormatList, FormatCode.FormatParagraph, 1.00f));
        node.Annotations.Add(CreateKeyframe(FormatCode.IsBackgroundColor, FormatCode.EditContext, 0.50f));
        node.Annotations.Add(CreateKeyframe(FormatCode.ContainsBookmarkStarts, FormatCode.EditContext, 1.00f));
    }

    public static void AddBasicTrack(LayoutNode10 node)
    {
        node.Annotations.Add(CreateKeyframe(FormatCode.ComputeAutoTableHeight, 0f));
    }

    public static void AddOverflowTrack(LayoutNode10 node)
    {
        node.Annotations.Add(CreateKeyframe(FormatCode.ComputeAutoTableHeight, 0f));
        node.Annotations.Add(CreateKeyframe(FormatCode.IsAbsolutePositionTab, 0f));
        node.Annotations.Add(CreateKeyframe(FormatCode.GetPageAuthorization, 0f));
        node.Annotations.Add(CreateKeyframe(FormatCode.FormatTableCell, 0f));
    }

    private static Keyframe CreateKeyframe(FormatCode code, float value)
    {
        var result = new Keyframe();
        result.aqjg(new FormatKey(code));
        result.aqjg(value);
        return result;
    }

    /// <summary>
    /// The two-code form sets its second code and its value through aqjh, where the single-code
    /// form uses aqjg for both.
    /// </summary>
    private static Keyframe CreateKeyframe(FormatCode code, FormatCode key, float value)
    {
        var result = new Keyframe();
        result.aqjg(new FormatKey(code));
        result.aqjh(new FormatKey(key));
        result.aqjh(value);
        return result;
    }
}
