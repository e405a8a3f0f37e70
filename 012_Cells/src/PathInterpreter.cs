/*
 * Replays a list of letter-coded path commands onto a ShapeElement2, turning each command's scaled
 * values into points and adding vertices, curves and arcs. Interpret walks the commands once and
 * shares the current point, the start point and the fill and stroke flags across them.
 * EnsureStarted opens a segment at the start point before the first drawing after a move, close or
 * reset. Arc commands get their boxes and angles from MakeRect, AngleOf and the two sweep helpers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class PathInterpreter
{
    ShapeElement2 shape;
    private List<PathCommand2> commands;
    /// <summary>
    /// These flags are read by the next EnsureStarted; S and F clear them, and Z or N restore both.
    /// </summary>
    internal bool strokeEnabled = true;
    internal bool fillEnabled = true;
    /// <summary>
    /// X and Y measure their offsets from this point, and Z moves it back to startPoint.
    /// </summary>
    internal PointF currentPoint = PointF.Empty;
    /// <summary>
    /// True once the current segment has been opened on the shape, so a segment is added at most
    /// once until Z or N.
    /// </summary>
    internal bool startEmitted;
    /// <summary>
    /// Set by M, or by a G right after M, and used both as the segment's first point and as the
    /// point Z returns to.
    /// </summary>
    internal PointF startPoint = PointF.Empty;

    public PathInterpreter(ShapeElement2 canvas, List<PathCommand2> shapeData)
    {
        commands = shapeData;
        shape = canvas;
    }

    internal bool Interpret()
    {
        PointF[] nextCoord;
        char ShapeType;
        char previousType = '0';
        float adjValue, sweep, x, y, stAngle, adgAngle, aw, ah, angle, sswd, vert, hr;
        int i, j, k, adgDegrees;
        PointF ptR, pt, org, stl, str, sbr, ctr, p1, p2, cvp;
        RectangleF rect;
        SizeF sz;
        for (i = 0; i < commands.Count; i++)
        {
            PathCommand2 curVert = commands[i];
            PointF[] curCoord = this.ToPoints(curVert);
            ShapeType = curVert.agcs;
            // Look-ahead: when the next command is G with a start angle of 270 (negatives mapped
            // into 0 to 360), each point of this command lying right of the current point is moved
            // left by the G command's first X value before drawing.
            if (i < (commands.Count - 1))
            {
                PathCommand2 nextCmd = commands[i + 1];
                if (nextCmd.agcs == 'G')
                {
                    nextCoord = ToPoints(nextCmd);
                    for (k = 0; k < curCoord.Length; k++)
                    {
                        var xAngle = nextCoord[1].X;
                        if (xAngle < 0)
                            xAngle += 360.0f;
                        if (xAngle == 270 && (curCoord[k].X > currentPoint.X))
                        {
                            curCoord[k].X -= nextCoord[0].X;
                        }
                    }
                }
            }

            switch (ShapeType)
            {
                case 'S':
                    strokeEnabled = false;
                    break;
                case 'F':
                    fillEnabled = false;
                    break;

                case 'M':
                    // An M with fewer than two values yields no points and makes Interpret return
                    // false.
                    if (curCoord.Length == 0)
                    {
                        return false;
                    }
                    startPoint = curCoord[0];
                    EnsureStarted();
                    for (k = 1; k < curCoord.Length; k++)
                    {
                        this.shape.AddVertex(curCoord[k]);
                    }
                    currentPoint = curCoord[curCoord.Length - 1];
                    break;

                case 'L':
                    EnsureStarted();
                    foreach (PointF ptl in curCoord)
                    {
                        this.shape.AddVertex(ptl);
                        currentPoint = ptl;
                    }
                    break;

                case 'C':
                    EnsureStarted();
                    for (j = 0; j + 2 < curCoord.Length; j += 3)
                    {
                        shape.AddCurve(curCoord[j], curCoord[j + 1], curCoord[j + 2]);
                        currentPoint = curCoord[j + 2];
                    }
                    break;

                case 'T':
                case 'U':
                    bool isArc = (ShapeType == 'T');
                    EnsureStarted();
                    // Each triple is a centre, radii, and a start and end angle in degrees. The
                    // start point is centre + (rx·cos start, ry·sin start); for example, centre
                    // (50,50), radii (20,10) and start 0 give (70,50). The sweep runs forward,
                    // wrapping by 360, so 300 to 60 sweeps 120. T first adds a vertex at the start
                    // point; both leave the centre as the current point.
                    for (j = 0; j + 2 < curCoord.Length; j += 3)
                    {
                        stl = curCoord[j];
                        str = curCoord[j + 1];
                        ctr = curCoord[j + 2];
                        sz = new SizeF(str.X * (float)Math.Cos(ctr.X * Math.PI / 180f), str.Y * (float)Math.Sin(ctr.X * Math.PI / 180f));
                        pt = new PointF(stl.X + sz.Width, stl.Y + sz.Height);
                        adgAngle = this.SweepDegrees(ctr.X, ctr.Y, false);
                        if (isArc)
                            this.shape.AddVertex(pt);
                        this.shape.AddArc(pt, stl, sz, ctr.X, adgAngle);
                        currentPoint = stl;
                    }
                    break;

                case 'A':
                case 'B':
                case 'V':
                case 'W':
                    bool isAngular;
                    bool lineToBoundary;
                    isAngular = (ShapeType == 'A' || ShapeType == 'W');
                    lineToBoundary = (ShapeType == 'V' || ShapeType == 'W');
                    EnsureStarted();
                    // Each four-point group is two box corners, a point setting the start
                    // direction and the end point. A and B sweep non-negatively in AngleOf's
                    // angle, while V and W sweep non-positively; both angles are then converted to
                    // degrees and negated. A and W first add a vertex at the arc start.
                    for (j = 0; j + 3 < curCoord.Length; j += 4)
                    {
                        stl = curCoord[j];
                        sbr = curCoord[j + 1];
                        ctr = curCoord[j + 2];
                        ptR = curCoord[j + 3];
                        rect = this.MakeRect(stl, sbr);
                        aw = rect.Width / 2;
                        ah = rect.Height / 2;
                        var pc = new PointF(rect.Left + aw, rect.Top + ah);
                        p1 = new PointF(ctr.X - pc.X, ctr.Y - pc.Y);
                        p2 = new PointF(ptR.X - pc.X, ptR.Y - pc.Y);
                        stAngle = this.AngleOf(p1);
                        adgAngle = this.AngleOf(p2);
                        angle = this.SweepRadians(stAngle, adgAngle, lineToBoundary);
                        // The Y term equals pc.Y − ah·sin(start), which undoes AngleOf's reversal.
                        // Example: with centre (0,0), aw 10, ah 5 and direction (0,5), the start
                        // angle is 3π/2 and cvp is (0,5).
                        cvp = new PointF(pc.X + aw * (float)Math.Cos(stAngle), pc.Y + ah * (float)Math.Sin((2 * Math.PI) - stAngle));
                        if (isAngular)
                            this.shape.AddVertex(cvp);
                        stAngle = -(float)AngleConversion.ToDegrees(stAngle);
                        angle = -(float)AngleConversion.ToDegrees(angle);
                        shape.AddArc(stl, ptR, rect.Size, stAngle, angle);
                        currentPoint = ptR;
                    }
                    break;

                case 'X':
                    bool isAnything = true;
                    EnsureStarted();
                    // Each point ends a quarter-ellipse inside a box of 2|dx| by 2|dy|. The start
                    // angle alternates between a dy rule (270 if dy > 0, else 90) and a dx rule (0
                    // if dx < 0, else 180). pt is shifted so that the current point sits on the
                    // box. Example: from (0,0) to (10,5), start is 270, sweep 90, size 20×10 and
                    // origin (−10,0), with the current point at the top middle and the target at
                    // the right middle.
                    foreach (PointF ctrlPt2 in curCoord)
                    {
                        x = ctrlPt2.X - currentPoint.X;
                        y = ctrlPt2.Y - currentPoint.Y;
                        stAngle = -(isAnything ? (y > 0 ? 90 : 270) : (x < 0 ? 0 : 180));
                        adgAngle = -(isAnything ? ((x * y) < 0 ? 90 : -90) : ((x * y) > 0 ? 90 : -90));
                        sz = new SizeF(2 * Math.Abs(x), 2 * Math.Abs(y));
                        pt = new PointF(currentPoint.X, currentPoint.Y);
                        if (stAngle < 0)
                            stAngle += 360.0f;
                        if (stAngle == 0)
                        {
                            pt.X -= sz.Width;
                            pt.Y -= (sz.Height / 2);
                        }
                        else if (stAngle == 90)
                        {
                            pt.X -= sz.Width / 2;
                            pt.Y -= sz.Height;
                        }
                        else if (stAngle == 180)
                        {
                            pt.Y -= (sz.Height / 2);
                        }
                        else if (stAngle == 270)
                        {
                            pt.X -= sz.Width / 2;
                        }
                        this.shape.AddArc(pt, ctrlPt2, sz, stAngle, adgAngle);
                        currentPoint = ctrlPt2;
                        isAnything = !isAnything;
                    }
                    break;

                case 'Y':
                    bool twoOnly = false;
                    EnsureStarted();
                    // Same quarter-ellipse steps as X, except that the alternation starts with the
                    // dx rule.
                    foreach (PointF ctrlPt3 in curCoord)
                    {
                        x = ctrlPt3.X - currentPoint.X;
                        y = ctrlPt3.Y - currentPoint.Y;
                        sswd = -((twoOnly ? (y > 0 ? 90 : 270) : (x < 0 ? 0 : 180)));
                        adgDegrees = -((twoOnly ? ((x * y) < 0 ? 90 : -90) : ((x * y) > 0 ? 90 : -90)));
                        sz = new SizeF(2 * Math.Abs(x), 2 * Math.Abs(y));
                        org = new PointF(currentPoint.X, currentPoint.Y);
                        if (sswd < 0)
                            sswd += 360;
                        if (sswd == 0)
                        {
                            org.X -= sz.Width;
                            org.Y -= sz.Height / 2;
                        }
                        else if (sswd == 90)
                        {
                            org.X -= sz.Width / 2;
                            org.Y -= sz.Height;
                        }
                        else if (sswd == 180)
                        {
                            org.Y -= sz.Height / 2;
                        }
                        else if (sswd == 270)
                        {
                            org.X -= sz.Width / 2;
                        }
                        shape.AddArc(org, ctrlPt3, sz, (float)sswd, (float)adgDegrees);
                        currentPoint = ctrlPt3;
                        twoOnly = !twoOnly;
                    }
                    break;

                // The first point gives half the box width and height, and the second gives the
                // start angle and sweep. Only the angles 0, 90, 180 and 270 shift the points.
                // Example: at angle 0 from (100,50) with first point (10,5), AddArc gets (80,45),
                // (80,55) and size 20×10, and (80,55) becomes current.
                case 'G':
                    EnsureStarted();
                    adjValue = curCoord[1].X;
                    sweep = curCoord[1].Y;
                    org = new PointF(currentPoint.X, currentPoint.Y);
                    ctr = new PointF(currentPoint.X, currentPoint.Y);
                    vert = curCoord[0].X;
                    hr = curCoord[0].Y;
                    if (adjValue < 0)
                        adjValue += 360.0f;
                    if (adjValue == 0)
                    {
                        ctr.X -= 2 * vert;
                        ctr.Y -= hr;
                        org.X -= 2 * vert;
                        org.Y += hr;
                        currentPoint = org;
                    }
                    else if (adjValue == 90)
                    {
                        org.Y -= hr;
                        ctr.X -= vert;
                        ctr.Y -= 2 * hr;
                        currentPoint = ctr;
                    }
                    else if (adjValue == 180)
                    {
                        ctr.Y -= hr;
                        org.X += vert;
                        org.Y -= hr;
                        currentPoint = org;
                    }
                    else if (adjValue == 270)
                    {
                        org.X += (vert * 2);
                        org.Y += hr;
                        currentPoint = org;
                    }
                    this.shape.AddArc(ctr, org, new SizeF(vert * 2, hr * 2), adjValue, sweep);
                    // Right after a move, the arc's end becomes the segment start, so a later Z
                    // returns there.
                    if (previousType == 'M')
                    {
                        startPoint.X = currentPoint.X;
                        startPoint.Y = currentPoint.Y;
                    }
                    break;

                case 'Z':
                    // Commit is called only here; N below resets the same state without
                    // committing.
                    shape.Commit();
                    strokeEnabled = fillEnabled = true;
                    startEmitted = false;
                    currentPoint = startPoint;
                    break;

                case 'N':
                    strokeEnabled = fillEnabled = true;
                    startEmitted = false;
                    break;
            } // End of switch

            previousType = ShapeType;
        } // End of for loop

        return true;
    }


    /// <summary>
    /// M, G and every drawing case call this before adding geometry, so the segment takes the fill
    /// and stroke flags in force at that moment.
    /// </summary>
    private void EnsureStarted()
    {
        if (!startEmitted)
        {
            shape.AddSegment(startPoint, fillEnabled, strokeEnabled);
            startEmitted = true;
        }

    }

    /// <summary>
    /// Keeps the same area but makes the size positive; for example, X 10 with width −10 becomes X
    /// 0 with width 10.
    /// </summary>
    private RectangleF Normalize(RectangleF aqzn)
    {
        float x, y, r, b;
        x = aqzn.Left;
        y = aqzn.Top;
        r = aqzn.Right;
        b = aqzn.Bottom;
        if (r < x)
        {
            aqzn.Width = Math.Abs(aqzn.Width);
            aqzn.X = r;
        }
        if (b < y)
        {
            aqzn.Height = Math.Abs(aqzn.Height);
            aqzn.Y = b;
        }

        return aqzn;
    }

    /// <summary>
    /// Consecutive values are paired into points, a trailing odd value is dropped, and the count is
    /// checked against the group size the letter needs.
    /// </summary>
    private PointF[] ToPoints(PathCommand2 g)
    {
        int countoflist , groupSize;
        var list = new List<PointF>();

        //将字符坐标转化为PointF
        List<ShapeBase4> list2 = g.agct;
        countoflist = list2.Count;
        for (int i = 0; i < countoflist - 1; i += 2)
        {
            PointF item = new PointF();
            item.X = list2[i].ComputeScale();
            item.Y = list2[i + 1].ComputeScale();
            list.Add(item);
        }

        //转化后list有n个PointF
        groupSize = 1;
        switch (g.agcs)
        {
            case 'C':
            case 'T':
            case 'U': groupSize = 3; break;
            case 'Q': groupSize = 2; break;
            case 'B':
            case 'A':
            case 'W':
            case 'V': groupSize = 4; break;
        }

        // n个PointF的list如果不是groupSize的倍数，返回空数组
        if (list.Count % groupSize != 0)
        {
            return new PointF[0];
        }

        return ShapeElement2.ToArray(list);
    }

    /// <summary>
    /// Sweep from a to b in radians, wrapped by 2π: with lineToBoundary it is non-positive,
    /// otherwise non-negative. Example: a = 3π/2 and b = π/2 give π without the flag and −π with
    /// it.
    /// </summary>
    private float SweepRadians(float a, float b, bool lineToBoundary)
    {
        float r = b - a;
        if (lineToBoundary)
    {
            if (b > a)
                r = b - a - ((float)2 * (float)Math.PI);
        }
    else
    {
            if (a > b)
                r = ((float)2 * (float)Math.PI) - (a - b);
        }
        return r;
    }

    private RectangleF MakeRect(PointF pt, PointF ptR)
    {
        RectangleF rect = new RectangleF(pt, new SizeF(ptR.X - pt.X, ptR.Y - pt.Y));
        rect = Normalize(rect);
        return rect;
    }

    /// <summary>
    /// The direction is measured opposite to Atan2, in (0, 2π]: (1,0) gives 2π and (0,1) gives
    /// 3π/2.
    /// </summary>
    private float AngleOf(PointF pt)
    {
        double value = Math.Atan2(pt.Y, pt.X);
        if (value < 0d)
            value += 2d * Math.PI;
        return (float)((2d * Math.PI) - value);
    }

    /// <summary>
    /// Degree form of SweepRadians; T and U call it without the flag.
    /// </summary>
    private float SweepDegrees(float a, float b, bool lineToBoundary)
    {
        float r = b - a;
        if (lineToBoundary)
        {
            if (b > a)
                r = b - a - 360;
        }
        else
        {
            if (a > b)
                r = 360 - (a - b);
        }
        return r;
    }

}
