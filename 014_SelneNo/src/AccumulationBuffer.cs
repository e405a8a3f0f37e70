/*
 * Holds one outline as parallel arrays of coordinates and per-point flags, split into contours by
 * end indices, and turns it into a list of path items. Create gives empty arrays, CreateEmpty null
 * arrays, and Clone a copy with arrays of its own. CreateDefault walks each contour: points with
 * flag bit 0 set become MutablePoint items, runs of points without it become TriangleBounds items
 * whose values are computed from neighbouring points, and each contour ends with a
 * ClosePathSegment.
 */
using System;

internal sealed class AccumulationBuffer : ObjectFactory9, ICloneable
{
    public int PointCount;
    /// <summary>
    /// Index of the last point of each contour, in contour order; CreateDefault takes each contour
    /// as the points after the previous entry up to this one, so the entries must rise.
    /// </summary>
    public ushort[] ContourEnds;
    /// <summary>
    /// Bit 0 set marks a point on the outline and clear marks a control point; CreateDefault tests
    /// only this bit.
    /// </summary>
    public byte[] PointFlags;
    public int ActiveCount;
    public double[] XCoords;
    public double[] YCoords;
    public bool[] ContourStarts;
    public bool[] ContourClosed;
    public byte[] PointHints;

    private AccumulationBuffer()
    {
    }

    /// <summary>
    /// All arrays get length PointCount, zero here, so they are empty but not null; Clone works on
    /// the result, and CreateDefault returns just the base list.
    /// </summary>
    public static AccumulationBuffer Create()
    {
        AccumulationBuffer residue = new AccumulationBuffer();
        residue.PointCount = 0;
        residue.ContourEnds = new ushort[residue.PointCount];
        residue.PointFlags = new byte[residue.PointCount];
        residue.ActiveCount = 0;
        residue.XCoords = new double[residue.PointCount];
        residue.YCoords = new double[residue.PointCount];
        residue.ContourStarts = new bool[residue.PointCount];
        residue.ContourClosed = new bool[residue.PointCount];
        residue.PointHints = new byte[residue.PointCount];
        return residue;
    }

    /// <summary>
    /// Leaves all arrays null; Clone reads the Length of every array except PointHints, so these
    /// must be set before cloning.
    /// </summary>
    public static AccumulationBuffer CreateEmpty()
    {
        AccumulationBuffer residue = new AccumulationBuffer();
        return residue;
    }

    /// <summary>
    /// The clone gets new arrays of equal length, so later changes to one instance do not show in
    /// the other. Buffer.BlockCopy counts bytes, hence Length × 2 for ushort and × 8 for double,
    /// while bool and byte take one byte each.
    /// </summary>
    public object Clone()
    {
        AccumulationBuffer clone = new AccumulationBuffer();
        clone.ContourEnds = new ushort[this.ContourEnds.Length];
        clone.PointFlags = new byte[this.PointFlags.Length];
        clone.XCoords = new double[this.XCoords.Length];
        clone.YCoords = new double[this.YCoords.Length];
        // PointHints alone may be null; the clone then keeps it null.
        if (this.PointHints != null)
        {
            clone.PointHints = new byte[this.PointHints.Length];
            Buffer.BlockCopy(this.PointHints, 0, clone.PointHints, 0, this.PointHints.Length);
        }

        clone.ContourStarts = new bool[this.ContourStarts.Length];
        clone.ContourClosed = new bool[this.ContourClosed.Length];
        Buffer.BlockCopy(this.ContourEnds, 0, clone.ContourEnds, 0, this.ContourEnds.Length * 2);
        Buffer.BlockCopy(this.PointFlags, 0, clone.PointFlags, 0, this.PointFlags.Length);
        Buffer.BlockCopy(this.XCoords, 0, clone.XCoords, 0, this.XCoords.Length * 8);
        Buffer.BlockCopy(this.YCoords, 0, clone.YCoords, 0, this.YCoords.Length * 8);
        Buffer.BlockCopy(this.ContourStarts, 0, clone.ContourStarts, 0, this.ContourStarts.Length);
        Buffer.BlockCopy(this.ContourClosed, 0, clone.ContourClosed, 0, this.ContourClosed.Length);
        clone.ActiveCount = this.ActiveCount;
        clone.PointCount = this.PointCount;
        return clone;
    }

    /// <summary>
    /// Appends to the base list, for each contour, a start item, then items for the points in
    /// order, then a ClosePathSegment with the contour's start. num and num2 hold the current pen
    /// position, num3 and num4 the contour start.
    /// </summary>
    public override CloneableItemList CreateDefault()
    {
        CloneableItemList residue = base.CreateDefault();
        double num = 0;
        double num2 = 0;
        int column;
        // End index of the previous contour; starting at -1 makes the first contour begin at point
        // 0.
        int num6 = -1;
        for (int checks2 = 0; checks2 < this.ActiveCount; checks2++)
        {
            // Changes this instance's own flags: every bit but bit 0 is cleared for the first
            // ActiveCount points.
            this.PointFlags[checks2] &= 1;
        }

        for (column = 0; column < this.ContourEnds.Length; column++)
        {
            double num3 = 0;
            double num4 = 0;
            bool flag = false;
            for (int r = num6 + 1; r <= this.ContourEnds[column]; r++)
            {
                if ((r == (num6 + 1)) && !flag)
                {
                    // If the first point is a control point but the last is on the outline, the
                    // contour starts at the last point, and r steps back so the first point is
                    // visited again as the start of a control-point run.
                    if (((this.PointFlags[r] & 1) == 0) && ((this.PointFlags[this.ContourEnds[column]] & 1) != 0))
                    {
                        num3 = num = this.XCoords[this.ContourEnds[column]];
                        num4 = num2 = this.YCoords[this.ContourEnds[column]];
                        residue.GetItems().Add(new Point2D(num, num2));
                        r--;
                    }
                    else
                    {
                        // Otherwise the first point itself is the start, even when it and the last
                        // point are both control points.
                        num3 = num = this.XCoords[r];
                        num4 = num2 = this.YCoords[r];
                        residue.GetItems().Add(new Point2D(num, num2));
                    }

                    flag = true;
                }
                else if ((this.PointFlags[r] & 1) != 0)
                {
                    num = this.XCoords[r];
                    num2 = this.YCoords[r];
                    residue.GetItems().Add(new MutablePoint(num, num2));
                }
                else
                {
                    int before = r - 1;
                    // checks is the point before the run; when the run begins at the contour's
                    // first point it wraps to the contour's last point, e.g. a contour 0..4 with r
                    // = 0 gives 4.
                    int checks = before == num6 ? this.ContourEnds[column] : before;
                    int index = 0;
                    int num5 = 0;
                    // Counts the run's control points in num5 and finds its end point: the next
                    // on-curve point, or the contour's first point once the scan passes the
                    // contour end. r is left on that end point, so the for loop's r++ steps past
                    // it instead of adding it again.
                    while (true)
                    {
                        if (r == this.ContourEnds[column] + 1)
                        {
                            index = num6 + 1;
                            break;
                        }

                        if ((((this.PointFlags[r] & 1) != 0)))
                        {
                            index = r;
                            break;
                        }

                        r++;
                        num5++;
                    }

                    switch (num5)
                    {
                        case 0:
                            num = this.XCoords[index];
                            num2 = this.YCoords[index];
                            residue.GetItems().Add(new MutablePoint(num, num2));
                            break;
                        // One control point q between the previous point p0 and the end p2: the
                        // values are the cubic equivalent of that quadratic, (p0 + 2q)/3 and (2q +
                        // p2)/3. Example: p0 = (0,0), q = (3,3), p2 = (6,0) give (2,2), (4,2) and
                        // end (6,0).
                        case 1:
                            num = this.XCoords[index];
                            num2 = this.YCoords[index];
                            residue.GetItems().Add(
                                new TriangleBounds(
                                    (this.XCoords[checks] + (2 * this.XCoords[before + 1])) / 3,
                                    (this.YCoords[checks] + (2 * this.YCoords[before + 1])) / 3,
                                    ((2 * this.XCoords[before + 1]) + this.XCoords[index]) / 3,
                                    ((2 * this.YCoords[before + 1]) + this.YCoords[index]) / 3,
                                    num,
                                    num2));
                            break;
                        // Two control points q1 and q2 between p0 and the end p3 give one item
                        // with inner points (4q1 − p0)/3 and (4q2 − p3)/3 and end p3.
                        case 2:
                            num = this.XCoords[index];
                            num2 = this.YCoords[index];
                            residue.GetItems().Add(
                                new TriangleBounds(
                                    ((-this.XCoords[checks]) + (4 * this.XCoords[before + 1])) / 3,
                                    ((-this.YCoords[checks]) + (4 * this.YCoords[before + 1])) / 3,
                                    ((4 * this.XCoords[before + 2]) - this.XCoords[index]) / 3,
                                    ((4 * this.YCoords[before + 2]) - this.YCoords[index]) / 3,
                                    this.XCoords[index],
                                    this.YCoords[index]));
                            break;
                        // Three control points give three items joined at the midpoints of
                        // neighbouring control points, each the cubic equivalent of a quadratic
                        // with one control point. Example: q1 = (0,6), q2 = (6,6) put the first
                        // joint at (3,6).
                        case 3:
                            residue.GetItems().Add(
                                new TriangleBounds(
                                    (this.XCoords[checks] + (2 * this.XCoords[before + 1])) / 3,
                                    (this.YCoords[checks] + (2 * this.YCoords[before + 1])) / 3,
                                    ((5 * this.XCoords[before + 1]) + this.XCoords[before + 2]) / 6,
                                    ((5 * this.YCoords[before + 1]) + this.YCoords[before + 2]) / 6,
                                    (this.XCoords[before + 1] + this.XCoords[before + 2]) / 2,
                                    (this.YCoords[before + 1] + this.YCoords[before + 2]) / 2));
                            residue.GetItems().Add(
                                new TriangleBounds(
                                    (this.XCoords[before + 1] + (5 * this.XCoords[before + 2])) / 6,
                                    (this.YCoords[before + 1] + (5 * this.YCoords[before + 2])) / 6,
                                    ((5 * this.XCoords[before + 2]) + this.XCoords[before + 3]) / 6,
                                    ((5 * this.YCoords[before + 2]) + this.YCoords[before + 3]) / 6,
                                    (this.XCoords[before + 3] + this.XCoords[before + 2]) / 2,
                                    (this.YCoords[before + 3] + this.YCoords[before + 2]) / 2));
                            num = this.XCoords[index];
                            num2 = this.YCoords[index];
                            residue.GetItems().Add(
                                new TriangleBounds(
                                    (this.XCoords[before + 2] + (5 * this.XCoords[before + 3])) / 6,
                                    (this.YCoords[before + 2] + (5 * this.YCoords[before + 3])) / 6,
                                    (2 * this.XCoords[before + 3] + this.XCoords[index]) / 3,
                                    (2 * this.YCoords[before + 3] + this.YCoords[index]) / 3,
                                    num,
                                    num2));
                            break;
                        // Four or more control points follow the same pattern, so a run of n
                        // control points yields n items.
                        default:
                            int last = before + num5;
                            residue.GetItems().Add(
                                new TriangleBounds(
                                    (this.XCoords[checks] + (2 * this.XCoords[before + 1])) / 3,
                                    (this.YCoords[checks] + (2 * this.YCoords[before + 1])) / 3,
                                    ((5 * this.XCoords[before + 1]) + this.XCoords[before + 2]) / 6,
                                    ((5 * this.YCoords[before + 1]) + this.YCoords[before + 2]) / 6,
                                    (this.XCoords[before + 1] + this.XCoords[before + 2]) / 2,
                                    (this.YCoords[before + 1] + this.YCoords[before + 2]) / 2));
                            // For num5 = 5, i runs from before + 2 to before + 4, adding three
                            // middle items between the first and the last.
                            for (int i = before + 2; i <= last - 1; i++)
                            {
                                residue.GetItems().Add(
                                    new TriangleBounds(
                                        (this.XCoords[i - 1] + (5 * this.XCoords[i])) / 6,
                                        (this.YCoords[i - 1] + (5 * this.YCoords[i])) / 6,
                                        ((5 * this.XCoords[i]) + this.XCoords[i + 1]) / 6,
                                        ((5 * this.YCoords[i]) + this.YCoords[i + 1]) / 6,
                                        (this.XCoords[i] + this.XCoords[i + 1]) / 2,
                                        (this.YCoords[i] + this.YCoords[i + 1]) / 2));
                            }

                            num = this.XCoords[index];
                            num2 = this.YCoords[index];
                            residue.GetItems().Add(
                                new TriangleBounds(
                                    (this.XCoords[last - 1] + (5 * this.XCoords[last])) / 6,
                                    (this.YCoords[last - 1] + (5 * this.YCoords[last])) / 6,
                                    (2 * this.XCoords[last] + this.XCoords[index]) / 3,
                                    (2 * this.YCoords[last] + this.YCoords[index]) / 3,
                                    num,
                                    num2));
                            break;
                    }
                }
            }

            // The next contour begins after this end index.
            num6 = this.ContourEnds[column];
            residue.GetItems().Add(new ClosePathSegment(num3, num4));
        }

        return residue;
    }
}
