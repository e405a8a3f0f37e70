/*
 * Wraps a glyph layout curve together with a descriptor map and an array of segment indices, and
 * moves, offsets and scales the curve's points in place. Attributes of the descriptor decide the
 * layout axis, visibility, a right-angle rotation and whether offsets apply. EnsureStart prepares
 * the curve once, computing startPoint through ComputeOffsetPoints and then scaling through
 * ApplyScale; SetScale clears that preparation so it runs again. The public constructor leaves
 * curve null, and the curve readers then give zero, null or empty results.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Provides a shape's path and its properties.
/// </summary>
[Configuration(FormatKind.Vector)]
internal sealed class PathShape : eed
{
    /// <summary>
    /// Scale factors start at 1; ApplyScale does nothing while both are 1.
    /// </summary>
    [Serialized] internal float scaleX = 1, scaleY = 1;
    [Serialized] internal float[] cachedLengths;
    [Serialized] internal PathMeasure pathState;
    [Serialized] internal static Dictionary<int, TextRunMap> primaryKinds = new Dictionary<int, TextRunMap>();
    [Serialized] internal static Dictionary<int, TextRunMap> secondaryKinds = new Dictionary<int, TextRunMap>();
    [Serialized] internal int[] segmentIndices;
    [Serialized] internal GlyphLayout curve = new GlyphLayout((ITypeface)null, new AttributeValue[0], new cgq());
    /// <summary>
    /// isHorizontal picks the axis: offsets, spacing and segment lengths act on Y when true and on
    /// X when false. keepTransforms false makes EnsureStart scale per-point transforms too.
    /// </summary>
    [Serialized] internal bool isHorizontal = true, keepTransforms = true;
    [Serialized] private PointF startPoint;
    [Serialized] internal PointF origin;
    [Serialized] internal PointF endPoint;
    /// <summary>
    /// isPrepared marks EnsureStart as done; it and hasPendingOffset decide whether SetOrigin moves
    /// the points.
    /// </summary>
    [Serialized] private bool hasPendingOffset, isPrepared, isCacheValid;
    [Serialized] internal TextRunMap descriptor;

    private static readonly TextRunMap primaryKind4 = new TextRunMap(@"Adqz");
    private static readonly TextRunMap primaryKind5 = new TextRunMap(@"XIdO");
    private static readonly TextRunMap primaryKind6 = new TextRunMap(@"VC+OG1A6");
    private static readonly TextRunMap primaryKind1 = new TextRunMap(@"gXRgeTz");
    public static readonly TextRunMap ExtraKind1 = new TextRunMap(@"ZnYMsTw");
    public static readonly TextRunMap ExtraKind2 = new TextRunMap(@"Wnpa4UQ");
    public static readonly TextRunMap ExtraKind3 = new TextRunMap(@"kQdjG21X");
    public static readonly TextRunMap RotationKind = new TextRunMap(@"DOfYWp");
    private static readonly TextRunMap primaryKind2 = new TextRunMap(@"k1xPUncf");
    private static readonly TextRunMap primaryKind3 = new TextRunMap(@"ZAU2yp1");
    private static readonly TextRunMap extraKind4 = new TextRunMap(@"WSGuLYP6b");
    public static readonly TextRunMap SecondaryKind1 = new TextRunMap(@"b09Ef7A0");
    public static readonly TextRunMap ExtraKind5 = new TextRunMap(@"vDNki7");
    public static readonly TextRunMap ExtraKind6 = new TextRunMap(@"skbXmV1w");
    public static readonly TextRunMap SecondaryKind2 = new TextRunMap(@"XvDUWY");
    private static readonly TextRunMap orientationKind = new TextRunMap(@"fOwJOy");
    private static readonly TextRunMap horizontalKind = new TextRunMap(@"tJbER2");

    /// <summary>
    /// Keys are the count at each Add, so primaryKinds receives keys 0 to 5 for primaryKind1 to
    /// primaryKind6 in order, and secondaryKinds receives 0 and 1.
    /// </summary>
    static PathShape()
    {
        primaryKinds.Add(primaryKinds.Count, primaryKind1);
        primaryKinds.Add(primaryKinds.Count, primaryKind2);
        primaryKinds.Add(primaryKinds.Count, primaryKind3);

        secondaryKinds.Add(secondaryKinds.Count, SecondaryKind1);
        secondaryKinds.Add(secondaryKinds.Count, SecondaryKind2);

        primaryKinds.Add(primaryKinds.Count, primaryKind4);
        primaryKinds.Add(primaryKinds.Count, primaryKind5);
        primaryKinds.Add(primaryKinds.Count, primaryKind6);
    }

    [DefaultConstructor]
    private PathShape()
    {
    }

    /// <summary>
    /// When map is null, isHorizontal keeps its default true and pathState stays null; otherwise
    /// pathState comes from the map or is a new measure over an empty path.
    /// </summary>
    public PathShape(TextRunMap map, int[] indices, PointF start, cgq context)
    {
        descriptor = map;
        origin = start;
        segmentIndices = indices;
        curve = null;
        if (descriptor != null)
        {
            descriptor.GetLabelChar();
        }

        if (map != null)
        {
            // isHorizontal is true only when the looked-up attribute compares equal to the static
            // horizontalKind.
            isHorizontal = map.FindAttribute(@"fOwJOy") == horizontalKind;
            if (map.FindAttribute(@"hxpG") != null)
            {
                // The attribute is cast to PathMeasure, so a value of another type throws
                // InvalidCastException here.
                pathState = (PathMeasure)map.FindAttribute(@"hxpG");
            }
            else
            {
                pathState = new PathMeasure(new GraphicsPath());
            }
        }
    }

    public GlyphLayout GetCurve()
    {
        return curve;
    }

    public PointF GetOrigin()
    {
        return origin;
    }

    public void SetOrigin(PointF value)
    {
        // An unchanged origin does nothing. Points move only if the curve exists and was already
        // offset or prepared; otherwise just the origin is stored.
        if (value.X != origin.X || value.Y != origin.Y)
        {
            if ((hasPendingOffset || isPrepared) && curve != null)
            {
                int i, count;
                float[] x;
                var xd = (float)(value.X - origin.X);
                var yd = (float)(value.Y - origin.Y);

                count = curve.GetCount();
                // GetValues gives count + 1 points flattened as x at 2i and y at 2i + 1; moving
                // the origin from (10, 5) to (12, 4) adds 2 to every x and -1 to every y.
                x = curve.GetValues(0, count + 1, null);
                var pt = new PointF();
                for (i = 0; i <= count; i++)
                {
                    pt.X = x[2 * i] + xd;
                    pt.Y = x[(2 * i) + 1] + yd;
                    curve.SetPoint(i, pt);
                }
            }

            origin = value;
            isCacheValid = false;
        }
    }

    public GeometryState CreateCursor() => new GeometryState();

    public int GetPointCount()
    {
        if (curve == null)
        {
            return 0;
        }

        return curve.GetCount();
    }

    internal bool IsVisible()
    {
        descriptor.GetLabelChar();
        var fFlipH = 0;
        if (descriptor.FindAttribute(@"f&f0D0eh") != null)
        {
            fFlipH = (int)descriptor.FindAttribute(@"f&f0D0eh");
        }

        // Visible when bit 0 of the integer attribute is clear: 2 is visible, 3 is hidden, and a
        // missing attribute counts as 0.
        var result = (fFlipH & 1) == 0;

        return result;
    }

    public PointF GetCachedStart()
    {
        EnsureStart();
        return startPoint;
    }

    public GraphicsPath GetPath()
    {
        return curve != null ? curve.GetOutlineAll() : new GraphicsPath();
    }

    public float[] GetSegmentLengths()
    {
        // The array, even the empty one made while curve is null, is kept until SetScale clears
        // it; SetOrigin does not clear it.
        if (cachedLengths != null)
        {
            return cachedLengths;
        }

        if (!isPrepared)
        {
            EnsureStart();
        }

        int i;
        var count = 0;

        cachedLengths = new float[0];

        if (curve != null)
        {
            count = curve.GetCount();
            float[] x = curve.GetValues(0, count + 1, null);
            cachedLengths = new float[count + 1];
            var xOff = 0;
            // Horizontal layouts measure along Y (offset 1 in the flattened array), vertical ones
            // along X; each length is that coordinate minus point 0's, so Y values 3, 5, 9 give 0,
            // 2, 6.
            if (isHorizontal)
            {
                xOff = 1;
            }

            var first = x[xOff];
            for (i = 0; i < count + 1; i++)
            {
                cachedLengths[i] = x[(2 * i) + xOff] - first;
            }
        }

        return cachedLengths;
    }

    public RectangleF GetBounds7()
    {
        return curve == null ? new RectangleF() : curve.GetBoundsFor(descriptor);
    }

    internal int GetRightAngleRotation()
    {
        var Angle = 0;
        descriptor.GetLabelChar();
        float angle = 0;
        // The first attribute counts only for horizontal layouts; otherwise the second is used,
        // and with neither the angle is 0.
        if (descriptor.FindAttribute(@"EevW5DA") != null && isHorizontal)
        {
            angle = (int)descriptor.FindAttribute(@"EevW5DA");
        }
        else if (descriptor.FindAttribute(@"DOfYWp") != null)
        {
            angle = (int)descriptor.FindAttribute(@"DOfYWp");
        }

        if (angle != 0)
        {
            Angle = (int)angle;
        }

        const int dim = 360;

        // Exact 0, 90, 180 and 270 pass unchanged. Others are brought into 0..359 and snapped:
        // (45, 135] to 90, (135, 225] to 180, (225, 315] to 270, the rest to 0; so -100 becomes
        // 260 then 270, and 400 becomes 40 then 0.
        if (Angle != 0 && Angle != 90 && Angle != 180 && Angle != 270)
        {
            while (Angle < 0)
            {
                Angle += dim;
            }

            while (Angle >= dim)
            {
                Angle -= dim;
            }

            if (Angle > 45 && Angle <= 315)
            {
                if (Angle > 45 && Angle <= 135)
                {
                    Angle = 90;
                }
                else if (Angle > 135 && Angle <= 225)
                {
                    Angle = 180;
                }
                else
                {
                    Angle = 270;
                }
            }
            else
            {
                Angle = 0;
            }
        }

        return Angle;
    }

    public PointF GetEndPoint()
    {
        if (pathState != null)
        {
            return endPoint;
        }

        return GetCachedStart();
    }

    public RectangleF GetExtendedBounds()
    {
        if (curve != null)
        {
            var tmp = curve.GetClipBounds();
            RectangleF lW;
            using (var lwPath = CreatePath(1))
            {
                lW = lwPath.GetBounds();
            }
            // Inflate grows each side, so the bounds widen by twice the width and grow by twice
            // the height of the CreatePath(1) bounds.
            tmp.Inflate(lW.Width, lW.Height);

            return tmp;
        }

        return new RectangleF();
    }

    public void SetScale(float sx, float sy, bool keep)
    {
        // Only the scale across the layout axis is kept, so SetScale(2, 3, true) on a horizontal
        // shape stores 1 and 3.
        if (isHorizontal)
        {
            sx = 1;
        }
        else
        {
            sy = 1;
        }

        if (sx != scaleX || sy != scaleY || keep != keepTransforms)
        {
            // Any change clears isPrepared and the cached lengths, so the next EnsureStart or
            // GetSegmentLengths recomputes with the new factors.
            isPrepared = false;
            cachedLengths = null;
            isCacheValid = false;

            scaleX = sx;
            scaleY = sy;
            keepTransforms = keep;
        }
    }

    public kqa GetPointInfo(int index)
    {
        if (curve == null)
        {
            return new kqa();
        }

        return curve.GetGlyphRun(index);
    }

    public int GetPointCountAt(int from, int to)
    {
        if (curve == null)
        {
            return 0;
        }

        return curve.CountCharacters(from, to);
    }

    public GraphicsPath CreatePath(int width)
    {
        return new GraphicsPath();
    }

    public float GetRotationAt(int index)
    {
        return GetRightAngleRotation();
    }

    public GraphicsPath ExtractSubpath(int first, int last)
    {
        // Reversed bounds are swapped, so (5, 2) acts as (2, 5).
        if (first > last)
        {
            var tmp = first;
            first = last;
            last = tmp;
        }

        int j, vA;
        GraphicsPath gp = null;
        int idx;
        GraphicsPath outline;

        var pType = GetPointCount();
        vA = 0;

        // first fill all segments
        for (j = 0; j < pType; j++)
        {
            // vA is the slot in segmentIndices of entry j's first index; the entry is added only
            // when that index is in range, curve reports it visible and it has an outline.
            idx = segmentIndices[vA];

            // skip paths, which are not in specified range
            if (idx >= first && idx <= last && curve.IsVisible(j) && (outline = curve.GetOutline(j)) != null)
            {
                if (gp == null)
                {
                    gp = new GraphicsPath();
                }

                gp.AddPath(outline, false);
            }

            // vA advances by entry j's count and is clamped to the last slot; with indices {0, 1,
            // 1, 2} and counts 1, 2, 1 the entries read 0, 1 and 2. If nothing matches, gp stays
            // null.
            vA += GetPointCountAt(j, j);
            if (vA >= segmentIndices.Length)
            {
                vA = segmentIndices.Length - 1;
            }
        }

        return gp;
    }

    /// <summary>
    /// Strict tolerance of 1e-05 either way: 1.0 and 1.000005 are equal, 1.0 and 1.00002 are not.
    /// </summary>
    public static bool ApproxEquals(float first, float second) => first + 1e-05f > second && first - 1e-05f < second;

    public bool ContainsPointKind(int idx)
    {
        for (var i = 0; i < segmentIndices.Length; i++)
        {
            if (idx == segmentIndices[i])
            {
                return true;
            }
        }

        return false;
    }

    // merges the paths pairwise into the target path
    public static void JoinPaths(GraphicsPath gp, GraphicsPath[] gpArr, int cnt0)
    {
        // Each round merges neighbours (0,1), (2,3) and so on into the lower slot, packs the
        // results to the front, adds an odd leftover to the last result, then halves cnt0. With 5
        // paths, round one leaves 2 with path 4 added to the second, round two leaves 1, which
        // goes into gp; with 0 paths gp gets nothing.
        for (; cnt0 > 1; cnt0 /= 2)
        {
            var p0 = 0;
            for (var c = 1; c < cnt0; c += 2)
            {
                gpArr[c - 1].AddPath(gpArr[c], false); // merged segment
                gpArr[p0++] = gpArr[c - 1];
                gpArr[c] = null;
            }

            if ((cnt0 & 1) == 1)
            {
                gpArr[p0 - 1].AddPath(gpArr[cnt0 - 1], false);
            }
        }

        // last segment
        if (cnt0 == 1)
        {
            gp.AddPath(gpArr[0], false);
        }
    }

    internal void EnsureStart()
    {
        if (isPrepared)
        {
            return;
        }

        descriptor.GetLabelChar();
        var bool1 = false;
        if (descriptor.FindAttribute(@"haFBmA") != null)
        {
            bool1 = (bool)descriptor.FindAttribute(@"haFBmA");
        }

        // When the boolean attribute is true, the three float attributes are passed as shiftX,
        // shiftY and spacing, and startPoint takes the result.
        if (bool1)
        {
            startPoint = ComputeOffsetPoints((float)descriptor.FindAttribute(@"fDgFm"), (float)descriptor.FindAttribute(@"f0DgFm"), (float)descriptor.FindAttribute(@"fODgFm"));

            hasPendingOffset = false;
        }

        // Scaling follows the offsets, so offset points are scaled too.
        ApplyScale(!keepTransforms);

        isPrepared = true;
        isCacheValid = false;
    }

    /// <summary>
    /// Add interval between polygon points.
    /// </summary>
    internal PointF ComputeOffsetPoints(float shiftX, float shiftY, float spacing)
    {
        // Moves points 1 to count in place along the cross axis and returns an adjusted start
        // point; point 0 never moves. A nonzero shiftX or shiftY adds shiftX + shiftY to every
        // step between neighbours, so the drift grows with the index; a nonzero spacing then
        // spreads extra distance over near-zero-width runs.
        bool offXuse = true, offYuse = false, addOnCY = false;

        float offX = 0, offY = 0;
        if (shiftX != 0)
        {
            offX = shiftX;
            offXuse = false;
        }

        if (shiftY != 0)
        {
            offY = shiftY;
            offYuse = true;
        }

        if (spacing != 0)
        {
            addOnCY = true;
        }

        int pType;
        if (curve == null)
        {
            return new PointF();
        }

        pType = curve.GetCount();

        var dX = 0f;
        var dY = 0f;

        var pFn = new PointF[pType + 1];

        var operand = curve.GetPoint(0); // first point operand

        var xStart = operand.X;
        var yStart = operand.Y;

        // offVector is startPoint minus the original span from point 0 to point count - 1, so the
        // result becomes startPoint plus the change in that span plus the cross-axis shift.
        var cX = startPoint.X - (curve.GetPoint(pType - 1).X - xStart);
        var cY = startPoint.Y - (curve.GetPoint(pType - 1).Y - yStart);

        var offVector = new PointF(cX, cY);

        try
        {
            // Needs at least two steps and a nonzero shift. Horizontal points at Y 0, 10, 20 with
            // shiftY 2 become 0, 12, 24.
            if (pType > 1)
            {
                // all points have not offsetX & offsetY == 0
                if (offYuse || !offXuse)
                {
                    for (var i = 1; i <= pType; i++)
                    {
                        var temp = curve.GetPoint(i); // operand

                        if (i != pType)
                        {
                            curve.GetLength(i);
                        }

                        dX = temp.X - operand.X;
                        dY = temp.Y - operand.Y;

                        if (offXuse)
                        {
                            if (isHorizontal)
                            {
                                dY += offY;
                            }
                            else
                            {
                                dX += offY;
                            }
                        }
                        else
                        {
                            if (isHorizontal)
                            {
                                dY += offX + offY;
                            }
                            else
                            {
                                dX += offX + offY;
                            }
                        }

                        xStart += dX;
                        yStart += dY;

                        pFn[i] = new PointF((float)xStart, (float)yStart);

                        operand = temp;
                    }

                    // Positions are written only after all are computed, because each step is
                    // measured between original neighbours.
                    for (var i = 1; i <= pType; i++)
                    {
                        curve.SetPoint(i, pFn[i]); // set calculated value
                    }
                }
            }

            // set control point
            if (isHorizontal)
            {
                offVector.Y = offVector.Y + offX + offY;
            }
            else
            {
                offVector.X = offVector.X + offX + offY;
            }

            operand = curve.GetPoint(0); // first point operand again
            xStart = operand.X;
            yStart = operand.Y;

            // The spacing pass restarts from point 0 and reads the shifted points. A point whose
            // run has pyo() width under 0.01 or ctwc() true is grouped with following such runs,
            // up to point count - 1.
            if (pType > 1 & addOnCY)
            {
                // add zero (calculate) line
                for (var i = 1; i < pType; i++)
                {
                    var tempOperand = curve.GetPoint(i);

                    var distZero = false;
                    var k0 = i;
                    var k1 = i;

                    var tempPath = curve.GetGlyphRun(i);
                    while (true)
                    {
                        var r = tempPath.pyo();

                        if (r.Width >= 0.01 && tempPath.ctwc() == false)
                        {
                            break;
                        }

                        if (!distZero)
                        {
                            distZero = true; // this segment line no length
                        }

                        if (i == pType - 1)
                        {
                            break;
                        }

                        i++;
                        k1++;
                        tempOperand = curve.GetPoint(i);

                        tempPath = curve.GetGlyphRun(i);
                    }

                    if (distZero)
                    {
                        // A group of k1 - k0 + 1 points shares the distance to its last point
                        // equally, plus the spacing spread over the same steps: three horizontal
                        // points spanning X 0 to 30 with spacing 6 step by (10, 2).
                        var cNP = k1 - k0; // entry step count

                        var dXX = (float)(tempOperand.X - operand.X) / (cNP + 1);
                        var dYY = (float)(tempOperand.Y - operand.Y) / (cNP + 1);

                        if (isHorizontal)
                        {
                            dYY += (float)spacing / (cNP + 1);
                        }
                        else
                        {
                            dXX += (float)spacing / (cNP + 1);
                        }

                        for (var k = k0; k <= k1; k++)
                        {
                            xStart += dXX;
                            yStart += dYY;

                            pFn[k] = new PointF((float)xStart, (float)yStart);
                        }
                    }
                    else
                    {
                        // Points outside such groups keep their original step with no spacing
                        // added.
                        dX = (float)(tempOperand.X - operand.X);
                        dY = (float)(tempOperand.Y - operand.Y);

                        xStart += dX;
                        yStart += dY;

                        pFn[i] = new PointF((float)xStart, (float)yStart);
                    }

                    operand = tempOperand;
                }

                var lastTempOperand = curve.GetPoint(pType);
                xStart += lastTempOperand.X - operand.X;
                yStart += lastTempOperand.Y - operand.Y;

                pFn[pType] = new PointF((float)xStart, (float)yStart);

                for (var i = 1; i <= pType; i++)
                {
                    curve.SetPoint(i, pFn[i]);
                }
            }
        }
        catch (Exception ex)
        {
            // Exceptions are logged and swallowed; points already written stay changed and the
            // return value is still computed.
            ErrorLogger2.tlh(ex);
        }

        // return control point
        operand = curve.GetPoint(pType - 1);
        // minX and minY hold the spans from point 0 to point count - 1 after the passes; in the Y
        // 0, 12, 24 case with startPoint (0, 0), span 12 replaces 10 and the shift adds 2, giving
        // Y 4.
        var maxX = operand.X;

        operand = curve.GetPoint(0);
        var minX = maxX - operand.X;

        operand = curve.GetPoint(pType - 1);
        var maxY = operand.Y;

        operand = curve.GetPoint(0);
        var minY = maxY - operand.Y;

        return new PointF((minX + offVector.X), (minY + offVector.Y));
    }

    /// <summary>
    /// Sets scale x,y in path data
    /// </summary>
    /// <param name="fLast">whether the transforms are scaled too</param>
    internal void ApplyScale(bool fLast)
    {
        // Scales every point about point 0: with point 0 at (10, 10) and scale (1, 3), (14, 12)
        // moves to (14, 16).
        if (scaleX == 1 && scaleY == 1)
        {
            return;
        }

        int i;
        float[] tempOperand;
        int pType;
        var matx = new Matrix();
        matx.Scale(scaleX, scaleY);

        if (curve != null)
        {
            pType = curve.GetCount();
            tempOperand = curve.GetValues(0, pType + 1, null);

            float xMid = tempOperand[0];
            float yMid = tempOperand[1];

            float x, y;
            var srcPoint = new PointF();
            for (i = 0; i <= pType; i++)
            {
                x = tempOperand[2 * i] - xMid;
                y = tempOperand[(2 * i) + 1] - yMid;

                srcPoint.X = (float)(xMid + (x * scaleX));
                srcPoint.Y = (float)(yMid + (y * scaleY));

                curve.SetPoint(i, srcPoint);
                // With fLast, every point but the last gets its transform scaled; points lacking
                // one all receive the same matx object.
                if (fLast && i != pType)
                {
                    var p = curve.GetTransform(i);
                    if (p != null)
                    {
                        p.Scale(scaleX, scaleY);
                        curve.SetTransform(i, p);
                    }
                    else
                    {
                        curve.SetTransform(i, matx);
                    }
                }
            }

            hasPendingOffset = false;
            // startPoint is scaled about the coordinate origin, not about point 0.
            startPoint = new PointF((float)(startPoint.X * scaleX), (float)(startPoint.Y * scaleY));
        }
    }

    /// <summary>
    /// Walks segmentIndices forward, giving entry j as many slots as GetPointCountAt(j, j) reports,
    /// and returns the first entry owning idx, or -1 when none does or the array runs out; {5, 5}
    /// with counts 1, 1 gives 0 for 5.
    /// </summary>
    public int IndexOfPoint(int idx)
    {
        var otherSeg = 0;
        var pType = GetPointCount();

        for (var j = 0; j < pType; j++)
        {
            var vLen = GetPointCountAt(j, j);
            for (var nv = 0; nv < vLen; nv++)
            {
                var idVal = segmentIndices[otherSeg++];
                if (idx == idVal)
                {
                    return j;
                }

                if (otherSeg >= segmentIndices.Length)
                {
                    return -1;
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// Mirrors IndexOfPoint from the end of segmentIndices, so it returns the last owning entry:
    /// {5, 5} with counts 1, 1 gives 1 for 5.
    /// </summary>
    public int LastIndexOfPoint(int idx)
    {
        var pType = GetPointCount();
        var otherSeg = segmentIndices.Length - 1;

        for (var j = pType - 1; j >= 0; j--)
        {
            var vLen = GetPointCountAt(j, j);
            for (var nv = 0; nv < vLen; nv++)
            {
                var idVal = segmentIndices[otherSeg--];
                if (idx == idVal)
                {
                    return j;
                }

                if (otherSeg < 0)
                {
                    return -1;
                }
            }
        }

        return -1;
    }
}
