/*
 * Holds glyph contour points and turns them into path entries. Points with flag bit 0 set are
 * endpoints joined by BarElement lines, and runs of points without it are control points that
 * become cubic CoordinatePair segments. Each contour opens with a PointD2 and ends with a Point2D2
 * back to its start. Create gives empty arrays, CreateBare leaves every array null, and Clone
 * copies each array into new storage.
 */
using System;

internal sealed class PathData : RecordFactory2, ICloneable
{
    public int PointCount;
    public ushort[] ContourEnds;
    public byte[] PointFlags;
    public int FlagCount;
    public double[] XCoords;
    public double[] YCoords;
    public bool[] Locked;
    public bool[] Hidden;
    public byte[] Labels;

    public static PathData Create()
    {
        var charDrawing = new PathData();
        charDrawing.PointCount = 0;
        // A new path has zero points, so every array is empty rather than null.
        charDrawing.ContourEnds = new ushort[charDrawing.PointCount];
        charDrawing.PointFlags = new byte[charDrawing.PointCount];
        charDrawing.FlagCount = 0;
        charDrawing.XCoords = new double[charDrawing.PointCount];
        charDrawing.YCoords = new double[charDrawing.PointCount];
        charDrawing.Locked = new bool[charDrawing.PointCount];
        charDrawing.Hidden = new bool[charDrawing.PointCount];
        charDrawing.Labels = new byte[charDrawing.PointCount];
        return charDrawing;
    }

    public static PathData CreateBare()
    {
        var charDrawing = new PathData();
        return charDrawing;
    }

    /// <summary>
    /// Clone
    /// </summary>
    /// <returns>New object</returns>
    public object Clone()
    {
        var charDrawing = new PathData();
        // Every array except Labels must be non-null here, because their lengths are read
        // unconditionally.
        charDrawing.ContourEnds = new ushort[ContourEnds.Length];
        charDrawing.PointFlags = new byte[PointFlags.Length];
        charDrawing.XCoords = new double[XCoords.Length];
        charDrawing.YCoords = new double[YCoords.Length];
        if (Labels != null)
        {
            charDrawing.Labels = new byte[Labels.Length];
            Buffer.BlockCopy(Labels, 0, charDrawing.Labels, 0, Labels.Length);
        }

        charDrawing.Locked = new bool[Locked.Length];
        charDrawing.Hidden = new bool[Hidden.Length];
        // Buffer.BlockCopy counts bytes: 2 per ushort, 8 per double, and 1 per byte or bool.
        Buffer.BlockCopy(ContourEnds, 0, charDrawing.ContourEnds, 0, ContourEnds.Length * 2);
        Buffer.BlockCopy(PointFlags, 0, charDrawing.PointFlags, 0, PointFlags.Length);
        Buffer.BlockCopy(XCoords, 0, charDrawing.XCoords, 0, XCoords.Length * 8);
        Buffer.BlockCopy(YCoords, 0, charDrawing.YCoords, 0, YCoords.Length * 8);
        Buffer.BlockCopy(Locked, 0, charDrawing.Locked, 0, Locked.Length);
        Buffer.BlockCopy(Hidden, 0, charDrawing.Hidden, 0, Hidden.Length);
        charDrawing.FlagCount = FlagCount;
        charDrawing.PointCount = PointCount;
        return charDrawing;
    }

    /// <summary>Builds the outline path from the contour points.</summary>
    /// <returns>The collection of path entries</returns>
    public override CloneableCollection CreateRecord()
    {
        CloneableCollection contourEvaluation = base.CreateRecord();

        double offseX = 0, offseY = 0;

        int prev = -1;

        int num;
        int i, j;

        // Keeps only bit 0 of the first FlagCount flags, which changes this object's stored flags.
        for (i = 0; i < this.FlagCount; i++)
        {
            this.PointFlags[i] &= 1;
        }

        // Contours are consecutive index ranges: each one runs from the previous contour's end +
        // 1, tracked in prev, up to its ContourEnds entry.
        for (num = 0; num < this.ContourEnds.Length; ++num)
        {
            int k, v1, v2, v3, v4;
            double startX = 0;
            double startY = 0;
            var v = false;
            for (i = prev + 1; i <= this.ContourEnds[num]; ++i)
            {
                if (i == prev + 1 && !v)
                {
                    // When the first point is a control point and the last is an endpoint, the
                    // contour starts at the last point, and i is stepped back so the first point
                    // is handled again as part of a curve.
                    if ((this.PointFlags[i] & 1) == 0 && (this.PointFlags[this.ContourEnds[num]] & 1) != 0)
                    {
                        offseX = this.XCoords[this.ContourEnds[num]];
                        offseY = this.YCoords[this.ContourEnds[num]];
                        startX = offseX;
                        startY = offseY;
                        contourEvaluation.GetEntries().Add(new PointD2(offseX, offseY));
                        --i;
                    }
                    else
                    {
                        offseX = this.XCoords[i];
                        offseY = this.YCoords[i];
                        startX = offseX;
                        startY = offseY;
                        contourEvaluation.GetEntries().Add(new PointD2(offseX, offseY));
                    }

                    v = true;
                }
                else if ((this.PointFlags[i] & 1) != 0)
                {
                    offseX = this.XCoords[i];
                    offseY = this.YCoords[i];
                    contourEvaluation.GetEntries().Add(new BarElement(offseX, offseY));
                }
                else
                {
                    // v3 is the point before the run, and v2 is the curve's start point, which
                    // wraps to the contour end when the run begins the contour. The loop counts
                    // the control points in v4 and sets v1 to the endpoint after them, wrapping to
                    // the contour's first point; the outer ++i then steps past v1.
                    v3 = i - 1;
                    v2 = v3 == prev ? this.ContourEnds[num] : v3;
                    v1 = 0;
                    v4 = 0;
                    while (true)
                    {
                        if (i == this.ContourEnds[num] + 1)
                        {
                            v1 = prev + 1;
                            break;
                        }

                        if ((this.PointFlags[i] & 1) != 0)
                        {
                            v1 = i;
                            break;
                        }

                        ++i;
                        ++v4;
                    }

                    switch (v4)
                    {
                        case 0:
                            offseX = this.XCoords[v1];
                            offseY = this.YCoords[v1];
                            contourEvaluation.GetEntries().Add(new BarElement(offseX, offseY));
                            break;

                        // One control point c between start P0 and end P1 becomes a cubic with
                        // controls (P0 + 2c) / 3 and (2c + P1) / 3: P0 = (0,0), c = (3,3) and P1 =
                        // (6,0) give (2,2) and (4,2), ending at (6,0).
                        case 1:
                            offseX = this.XCoords[v1];
                            offseY = this.YCoords[v1];
                            contourEvaluation.GetEntries().Add(new CoordinatePair(((this.XCoords[v2] + 2.0 * this.XCoords[v3 + 1]) / 3.0), ((this.YCoords[v2] + 2.0 * this.YCoords[v3 + 1]) / 3.0), ((2.0 * this.XCoords[v3 + 1] + this.XCoords[v1]) / 3.0), ((2.0 * this.YCoords[v3 + 1] + this.YCoords[v1]) / 3.0), offseX, offseY));
                            break;

                        // Two control points a and b give one cubic with controls (4a - P0) / 3
                        // and (4b - P1) / 3: P0 = (0,0), a = (3,3), b = (6,3) and P1 = (9,0) give
                        // (4,4) and (5,4).
                        case 2:
                            offseX = this.XCoords[v1];
                            offseY = this.YCoords[v1];
                            contourEvaluation.GetEntries().Add(new CoordinatePair(((-this.XCoords[v2] + 4.0 * this.XCoords[v3 + 1]) / 3.0), ((-this.YCoords[v2] + 4.0 * this.YCoords[v3 + 1]) / 3.0), ((4.0 * this.XCoords[v3 + 2] - this.XCoords[v1]) / 3.0), ((4.0 * this.YCoords[v3 + 2] - this.YCoords[v1]) / 3.0), this.XCoords[v1], this.YCoords[v1]));
                            break;

                        // Three control points give three cubics that end at the midpoints between
                        // neighbouring control points and then at v1, with 1/6 and 5/6 weights
                        // between neighbours; this matches the default case with v4 = 3.
                        case 3:
                            contourEvaluation.GetEntries().Add(new CoordinatePair(((this.XCoords[v2] + 2.0 * this.XCoords[v3 + 1]) / 3.0), ((this.YCoords[v2] + 2.0 * this.YCoords[v3 + 1]) / 3.0), ((5.0 * this.XCoords[v3 + 1] + this.XCoords[v3 + 2]) / 6.0), ((5.0 * this.YCoords[v3 + 1] + this.YCoords[v3 + 2]) / 6.0), ((this.XCoords[v3 + 1] + this.XCoords[v3 + 2]) / 2.0), ((this.YCoords[v3 + 1] + this.YCoords[v3 + 2]) / 2.0)));
                            contourEvaluation.GetEntries().Add(new CoordinatePair(((this.XCoords[v3 + 1] + 5.0 * this.XCoords[v3 + 2]) / 6.0), ((this.YCoords[v3 + 1] + 5.0 * this.YCoords[v3 + 2]) / 6.0), ((5.0 * this.XCoords[v3 + 2] + this.XCoords[v3 + 3]) / 6.0), ((5.0 * this.YCoords[v3 + 2] + this.YCoords[v3 + 3]) / 6.0), ((this.XCoords[v3 + 3] + this.XCoords[v3 + 2]) / 2.0), ((this.YCoords[v3 + 3] + this.YCoords[v3 + 2]) / 2.0)));
                            offseX = this.XCoords[v1];
                            offseY = this.YCoords[v1];
                            contourEvaluation.GetEntries().Add(new CoordinatePair(((this.XCoords[v3 + 2] + 5.0 * this.XCoords[v3 + 3]) / 6.0), ((this.YCoords[v3 + 2] + 5.0 * this.YCoords[v3 + 3]) / 6.0), ((2.0 * this.XCoords[v3 + 3] + this.XCoords[v1]) / 3.0), ((2.0 * this.YCoords[v3 + 3] + this.YCoords[v1]) / 3.0), offseX, offseY));
                            break;

                        // k is the last control point. The first segment starts from v2, each
                        // middle segment ends at the midpoint of points j and j + 1, and the last
                        // segment ends at v1.
                        default:
                            k = v3 + v4;
                            contourEvaluation.GetEntries().Add(new CoordinatePair(((this.XCoords[v2] + 2.0 * this.XCoords[v3 + 1]) / 3.0), ((this.YCoords[v2] + 2.0 * this.YCoords[v3 + 1]) / 3.0), ((5.0 * this.XCoords[v3 + 1] + this.XCoords[v3 + 2]) / 6.0), ((5.0 * this.YCoords[v3 + 1] + this.YCoords[v3 + 2]) / 6.0), ((this.XCoords[v3 + 1] + this.XCoords[v3 + 2]) / 2.0), ((this.YCoords[v3 + 1] + this.YCoords[v3 + 2]) / 2.0)));
                            for (j = v3 + 2; j <= k - 1; ++j)
                            {
                                contourEvaluation.GetEntries().Add(new CoordinatePair(((this.XCoords[j - 1] + 5.0 * this.XCoords[j]) / 6.0), ((this.YCoords[j - 1] + 5.0 * this.YCoords[j]) / 6.0), ((5.0 * this.XCoords[j] + this.XCoords[j + 1]) / 6.0), ((5.0 * this.YCoords[j] + this.YCoords[j + 1]) / 6.0), ((this.XCoords[j] + this.XCoords[j + 1]) / 2.0), ((this.YCoords[j] + this.YCoords[j + 1]) / 2.0)));
                            }

                            offseX = this.XCoords[v1];
                            offseY = this.YCoords[v1];
                            contourEvaluation.GetEntries().Add(new CoordinatePair(((this.XCoords[k - 1] + 5.0 * this.XCoords[k]) / 6.0), ((this.YCoords[k - 1] + 5.0 * this.YCoords[k]) / 6.0), ((2.0 * this.XCoords[k] + this.XCoords[v1]) / 3.0), ((2.0 * this.YCoords[k] + this.YCoords[v1]) / 3.0), offseX, offseY));
                            break;
                    }
                }
            }

            prev = this.ContourEnds[num];
            // Closes the contour back to the start point chosen in the first-point branch.
            contourEvaluation.GetEntries().Add(new Point2D2(startX, startY));
        }

        return contourEvaluation;
    }
}
