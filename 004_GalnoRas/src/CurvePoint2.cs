/*
 * Models a curve over the integers modulo a prime. It stores the prime and wraps the a and b
 * coefficients, and every coordinate it creates, as prime field elements. Points are built either
 * from both coordinates or from x plus one parity bit. A point with null coordinates is created
 * once in the constructor and returned by GetCachedPoint. Equality needs another CurvePoint2 whose
 * formats pass the base check and whose prime is equal. The hash combines the base hash with the
 * prime's hash.
 */
using System;

/// <summary>
/// Elliptic curve defined over a prime field.
/// </summary>
internal sealed class CurvePoint2 : CurveBase
{
    private readonly BigNumber prime;
    private readonly EllipticCurvePoint2 cachedPoint;

    public CurvePoint2(BigNumber q, BigNumber a, BigNumber b)
    {
        this.prime = q;
        coefficientA = CreateFieldPoint(a);
        coefficientB = CreateFieldPoint(b);
        this.cachedPoint = new EllipticCurvePoint2(this, null, null);
    }

    public BigNumber GetCoordinate()
    {
        return this.prime;
    }

    public override EllipticCurvePoint GetCachedPoint()
    {
        return this.cachedPoint;
    }

    public override int GetFieldSize()
    {
        // The field size is the prime's bit length; for example, a prime of 23 (binary 10111)
        // gives 5.
        return this.prime.GetBitLength();
    }

    public override Measurement CreateFieldPoint(BigNumber value)
    {
        return new PrimeFieldElement(this.prime, value);
    }

    public override EllipticCurvePoint CreatePoint(BigNumber x, BigNumber y, bool withCompression)
    {
        return new EllipticCurvePoint2(this, CreateFieldPoint(x), CreateFieldPoint(y), withCompression);
    }

    protected internal override EllipticCurvePoint DecompressPoint(int yTilde, BigNumber x1)
    {
        var x = CreateFieldPoint(x1);
        var alpha = x.Combine(x.Invert().ApplyDescriptor(coefficientA)).ApplyDescriptor(coefficientB);
        var beta = alpha.Clone();
        // A null candidate for y is reported as an invalid compressed point.
        if (beta == null)
        {
            throw new ArithmeticException("Invalid point compression");
        }

        var betaValue = beta.GetDescriptor();
        // The parity of the candidate is compared with yTilde, and on a mismatch prime minus the
        // candidate is used instead. For example, with prime 23, candidate 4 and yTilde 1, y
        // becomes 19, which is odd.
        var bit = betaValue.TestBit(0) ? 1 : 0;
        if (bit != yTilde)
        {
            beta = CreateFieldPoint(this.prime.Subtract(betaValue));
        }

        return new EllipticCurvePoint2(this, x, beta, true);
    }

    public override bool Equals(object obj)
    {
        if (obj == this)
        {
            return true;
        }

        var other = obj as CurvePoint2;
        if (other == null)
        {
            return false;
        }

        return IsEqualTo(other);
    }

    protected bool IsEqualTo(CurvePoint2 other)
    {
        return AreFormatsEqual(other) && this.prime.Equals(other.prime);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode() ^ this.prime.GetHashCode();
    }
}
