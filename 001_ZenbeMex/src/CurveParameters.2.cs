/*
 * Describes a curve over a prime field: it stores the coefficients, group order and cofactor,
 * creates field elements and points, and converts points that come from other curves. The public
 * constructors chain into an internal one that computes a residue from the prime. Duplicate uses a
 * second internal constructor that takes that residue and ready-made coefficients, so nothing is
 * recomputed. Field elements are range-checked against Order and carry the stored residue.
 */
using System;

/// <summary>
/// Curve parameters over a prime field.
/// </summary>
internal sealed class CurveParameters : CurveCodecBase
{
    protected readonly BigNumber2 Order;
    protected readonly BigNumber2 Cofactor;
    protected readonly CurvePoint InfinityPoint;

    /// <summary>
    /// Passes null for order and cofactor, so GroupOrder and GroupCofactor stay null.
    /// </summary>
    [Obsolete("Use constructor taking order/cofactor")]
    public CurveParameters(BigNumber2 prime, BigNumber2 a, BigNumber2 b)
        : this(prime, a, b, null, null)
    {
    }

    public CurveParameters(BigNumber2 prime, BigNumber2 a, BigNumber2 b, BigNumber2 order, BigNumber2 cofactor)
        : this(prime, a, b, order, cofactor, false)
    {
    }

    internal CurveParameters(BigNumber2 prime, BigNumber2 a, BigNumber2 b, BigNumber2 order, BigNumber2 cofactor, bool isInternal)
        : base(prime, isInternal)
    {
        this.Order = prime;
        // Residue computed once from the prime and passed to every PrimeFieldElement this instance
        // creates.
        this.Cofactor = PrimeFieldElement.CalculateResidue(prime);
        this.InfinityPoint = new CurvePoint(this, null, null);

        // The coefficients go through CreateFieldElement, so an a or b outside the range 0 to
        // Order - 1 throws during construction.
        this.CoefficientA = CreateFieldElement(a);
        this.CoefficientB = CreateFieldElement(b);
        this.GroupOrder = order;
        this.GroupCofactor = cofactor;
        // Starts in coordinate system 4, one of the values SupportsCoordinateSystem accepts.
        this.CoordinateSystemId = 4;
    }

    internal CurveParameters(BigNumber2 prime, BigNumber2 residue, IFieldElement a, IFieldElement b, BigNumber2 order, BigNumber2 cofactor)
        : base(prime, true)
    {
        this.Order = prime;
        this.Cofactor = residue;
        this.InfinityPoint = new CurvePoint(this, null, null);

        this.CoefficientA = a;
        this.CoefficientB = b;
        this.GroupOrder = order;
        this.GroupCofactor = cofactor;
        this.CoordinateSystemId = 4;
    }

    protected override CurveContext Duplicate()
    {
        // Passes Order as the prime and Cofactor as the residue, matching how the first internal
        // constructor filled those fields, and reuses the existing coefficient objects.
        return new CurveParameters(Order, Cofactor, CoefficientA, CoefficientB, GroupOrder, GroupCofactor);
    }

    public override bool SupportsCoordinateSystem(int coordinateSystem)
    {
        // Accepts 0, 1, 2 and 4; 3 and every other value are rejected.
        return (coordinateSystem >= 0 && coordinateSystem <= 2) || coordinateSystem == 4;
    }

    public BigNumber2 GetOrder()
    {
        return Order;
    }

    public override TreeNode4 GetInfinityPoint()
    {
        return InfinityPoint;
    }

    public override int GetBitLength()
    {
        return Order.GetBitLength();
    }

    public override IFieldElement CreateFieldElement(BigNumber2 value)
    {
        // Rejects null, negative values and values not below Order, so valid inputs run from 0 to
        // Order - 1.
        if (value == null || value.GetSign() < 0 || value.CompareTo(Order) >= 0)
            throw new ArgumentException(StringTable.GetString(1246135777), StringTable.GetString(1246135736));
        return new PrimeFieldElement(Order, Cofactor, value);
    }

    protected internal override TreeNode4 CreatePoint(IFieldElement x, IFieldElement y)
    {
        return new CurvePoint(this, x, y);
    }

    protected internal override TreeNode4 CreateProjectivePoint(IFieldElement x, IFieldElement y, IFieldElement[] zs)
    {
        return new CurvePoint(this, x, y, zs);
    }

    public override TreeNode4 ImportPoint(TreeNode4 point)
    {
        // A point is rebuilt only when this curve uses system 2, the point belongs to a different
        // curve object and is not at infinity, and that curve uses system 2, 3 or 4. In that case
        // x, y and the first z are copied as big numbers into this curve's field, and every other
        // case goes to base.ImportPoint.
        if (!ReferenceEquals(this, point.GetCurve()) && GetCoordinateSystem() == 2 && !point.IsInfinity())
        {
            int coordinateSystem = point.GetCurve().GetCoordinateSystem();

            if (coordinateSystem >= 2 && coordinateSystem <= 4)
            {
                return new CurvePoint(this,
                    CreateFieldElement(point.GetRawXCoord().ToBigNumber()),
                    CreateFieldElement(point.GetRawYCoord().ToBigNumber()),
                    new IFieldElement[] { CreateFieldElement(point.GetZCoord(0).ToBigNumber()) });
            }
        }

        return base.ImportPoint(point);
    }
}
