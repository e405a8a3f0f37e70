using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

/// <summary>
/// Represents a line with a start and an end points
/// </summary>
internal sealed class EdgeSegment : IPointSet
{
    private IMeasurable2 origin;

    private IMeasurable2 target;

    internal EdgeSegment(double x, double startY, double endX, double endY)
    {
        // Points are kept in the given order, whereas the other constructors order them with
        // IsWiderThan.
        this.SetOrigin(new PathPoint(x, startY));
        this.SetTarget(new PathPoint(endX, endY));
    }

    internal EdgeSegment(DraneZo.Matrix matrix, DraneZo.Operators.Re r)
    {
        // Only the A and D scale and the E and F translation terms are applied; B and C do not
        // enter. Example: X = 10, A = 2, E = 5 gives 25.
        PathPoint start = new PathPoint(r.X * matrix.A + matrix.E, r.Y * matrix.D + matrix.F);
        // The end is the rectangle's opposite corner, at X + Width and Y + Height.
        PathPoint end = new PathPoint((r.X + r.Width) * matrix.A + matrix.E, (r.Y + r.Height) * matrix.D + matrix.F);

        // Origin becomes whichever point passes IsWiderThan against the other, so segments built
        // from operators always share one point order.
        if (start.IsWiderThan(end))
        {
            this.SetOrigin(start);
            this.SetTarget(end);
        }
        else
        {
            this.SetOrigin(end);
            this.SetTarget(start);
        }
    }

    internal EdgeSegment(DraneZo.Matrix matrix, DraneZo.Operators.MoveTo moveOp, DraneZo.Operators.LineTo lineOp)
    {
        PathPoint start = new PathPoint(moveOp.X * matrix.A + matrix.E, moveOp.Y * matrix.D + matrix.F);
        PathPoint end = new PathPoint(lineOp.X * matrix.A + matrix.E, lineOp.Y * matrix.D + matrix.F);

        if (start.IsWiderThan(end))
        {
            this.SetOrigin(start);
            this.SetTarget(end);
        }
        else
        {
            this.SetOrigin(end);
            this.SetTarget(start);
        }
    }

    /// <summary>
    /// Gets or sets line starting point
    /// </summary>
    [SpecialName]
    public IMeasurable2 Origin()
    {
        return this.origin;
    }

    /// <summary>
    /// Gets or sets line starting point
    /// </summary>
    [SpecialName]
    public void SetOrigin(IMeasurable2 value)
    {
        this.origin = value;
    }

    /// <summary>
    /// Gets or sets line ending point
    /// </summary>
    [SpecialName]
    public IMeasurable2 Target()
    {
        return this.target;
    }

    /// <summary>
    /// Gets or sets line ending point
    /// </summary>
    [SpecialName]
    public void SetTarget(IMeasurable2 value)
    {
        this.target = value;
    }

    /// <summary>
    /// Calculates whether two points both lie between the start and end of this line
    /// </summary>
    /// <param name="a">First point</param>
    /// <param name="b">Second point</param>
    /// <returns>True if both points lie within the line</returns>
    public bool Contains(IMeasurable2 a, IMeasurable2 b)
    {
        // Both points must lie between the ends in one direction: all four IsSmallerThan checks
        // hold, or all four IsLargerThan checks for the reversed order.
        bool[] pointIntersects = new bool[4];
        pointIntersects[0] = this.Origin().IsSmallerThan(a);
        pointIntersects[1] = this.Origin().IsSmallerThan(b);
        pointIntersects[2] = b.IsSmallerThan(this.Target());
        pointIntersects[3] = a.IsSmallerThan(this.Target());
        if (BoolArrays.AllTrue(pointIntersects))
        {
            return true;
        }

        if (BoolArrays.AllTrue(new bool[]
            {
                this.Origin().IsLargerThan(a),
                this.Origin().IsLargerThan(b),
                b.IsLargerThan(this.Target()),
                a.IsLargerThan(this.Target())
            }))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Calculates whether two lines intersect
    /// </summary>
    /// <param name="line2">Second line</param>
    /// <param name="result">List with one point to receive the intersection lying within both lines</param>
    public bool ContainsAll(IPointSet line2, IMeasurable2[] result)
    {
        // Each line is reduced to three coefficients. Example: origin (1, 2), target (4, 6) gives
        // MinX 4, MinY -3, Area 2.
        double var4 = this.MinX();
        double var5 = this.MinY();
        double var6 = this.Area();
        double var7 = line2.MinX();
        double var8 = line2.MinY();
        double var9 = line2.Area();
        double var10 = EdgeSegment.Determinant(var4, var5, var7, var8);
        // The determinant is zero exactly when the two direction vectors are parallel; then no
        // point is computed and false is returned.
        if (System.Math.Abs(var10) > 0)
        {
            double var11 = EdgeSegment.Determinant(-var6, var5, -var9, var8) / var10;
            double var12 = EdgeSegment.Determinant(var4, -var6, var7, -var9) / var10;

            if (this.StoreIfWithinBoth(result, var11, var12, line2))
            {
                return true;
            }
        }

        return false;
    }

    private bool StoreIfWithinBoth(IList<IMeasurable2> a, double b, double c, IPointSet line2)
    {
        // The candidate must lie within both lines' Origin-to-Target ranges on each axis, ends
        // included; either end may be the smaller one on an axis.
        bool[] within = new bool[8];
        within[0] = Math.Min(this.Origin().Width(), this.Target().Width()) <= b;
        within[1] = b <= Math.Max(this.Origin().Width(), this.Target().Width());
        within[2] = Math.Min(this.Origin().Height(), this.Target().Height()) <= c;
        within[3] = c <= Math.Max(this.Origin().Height(), this.Target().Height());
        within[4] = Math.Min(line2.Origin().Width(), line2.Target().Width()) <= b;
        within[5] = b <= Math.Max(line2.Origin().Width(), line2.Target().Width());
        within[6] = Math.Min(line2.Origin().Height(), line2.Target().Height()) <= c;
        within[7] = c <= Math.Max(line2.Origin().Height(), line2.Target().Height());

        if (BoolArrays.AllTrue(within))
        {
            // Only the first slot is written, so the caller must pass at least one element; on
            // false the slot keeps its previous content.
            a[0] = new PathPoint(b, c);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns Target height minus Origin height, the first coefficient ContainsAll uses.
    /// </summary>
    public double MinX()
    {
        return this.Target().Height() - this.Origin().Height();
    }

    /// <summary>
    /// Returns Origin width minus Target width, the second coefficient ContainsAll uses.
    /// </summary>
    public double MinY()
    {
        return this.Origin().Width() - this.Target().Width();
    }

    public double Area()
    {
        return this.Origin().Width() * (this.Origin().Height() - this.Target().Height()) + this.Origin().Height() * (this.Target().Width() - this.Origin().Width());
    }

    /// <summary>
    /// Calculates the determinant of a 2x2 matrix
    /// </summary>
    /// <returns>a * d - b * c</returns>
    internal static double Determinant(double a, double b, double c, double d)
    {
        return a * d - b * c;
    }

    /// <summary>
    /// Checks whether a line is parallel to other specified line
    /// </summary>
    /// <param name="line2">Line to check with</param>
    /// <returns>True if the slopes of both lines match</returns>
    public bool IsSubsetOf(IPointSet line2)
    {
        // A slope stays 0 unless Target is neither narrower nor shorter than Origin, so other
        // lines are compared as horizontal.
        double otherSlope = 0;
        double slope = 0;
        if (!line2.Target().IsNarrowerThan(line2.Origin()) && !line2.Target().IsShorterThan(line2.Origin()))
        {
            otherSlope = (line2.Target().Height() - line2.Origin().Height()) / (line2.Target().Width() - line2.Origin().Width());
        }

        if (!this.Target().IsNarrowerThan(this.Origin()) && !this.Target().IsShorterThan(this.Origin()))
        {
            slope = (this.Target().Height() - this.Origin().Height()) / (this.Target().Width() - this.Origin().Width());
        }

        // Slopes match within an absolute 0.01. Example: 1.000 and 1.009 are treated as parallel.
        if (System.Math.Abs(otherSlope - slope) <= 0.01)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Checks whether a line is perpendicular to other specified line
    /// </summary>
    public bool IsSupersetOf(IPointSet line2)
    {
        // A zero horizontal extent is replaced by 1, so a vertical line's slope becomes its height
        // difference rather than infinity.
        double otherWidth = line2.Target().Width() - line2.Origin().Width();
        double width = this.Target().Width() - this.Origin().Width();
        double otherSlope = (line2.Target().Height() - line2.Origin().Height()) / NonZeroOrOne(otherWidth);
        double slope = (this.Target().Height() - this.Origin().Height()) / NonZeroOrOne(width);
        double tolerance = 0.01;
        // A vertical line (no horizontal extent, nonzero height) is perpendicular to a horizontal one.
        if ((otherWidth == 0 && otherSlope != 0 && width != 0 && slope == 0) || (width == 0 && slope != 0 && otherWidth != 0 && otherSlope == 0))
        {
            return true;
        }

        // The product of the slopes must lie within 0.01 of -1. Example: slopes 2 and -0.5 give -1
        // and match.
        if (otherSlope * slope <= -1d + tolerance && otherSlope * slope >= -1d - tolerance)
        {
            return true;
        }

        return false;
    }

    private static double NonZeroOrOne(double value)
    {
        if (value.CompareTo(0d) != 0)
        {
            return value;
        }

        return 1d;
    }

    public override bool Equals(object obj)
    {
        if (obj == null || this.GetType() != obj.GetType())
        {
            return false;
        }

        return this.MatchesSegment((EdgeSegment)obj);
    }

    public override int GetHashCode()
    {
        int originHash = this.Origin() != null ? this.Origin().GetHashCode() : 0;
        int targetHash = this.Target() != null ? this.Target().GetHashCode() : 0;
        // Origin and Target hash differently, and MatchesSegment compares Origin with Origin, so a
        // reversed segment is not equal to the original.
        return (originHash * 397) ^ targetHash;
    }

    protected bool MatchesSegment(EdgeSegment other)
    {
        if (!this.Origin().IsEqualSize(other.Origin()))
        {
            return false;
        }

        return this.Target().IsEqualSize(other.Target());
    }
}
