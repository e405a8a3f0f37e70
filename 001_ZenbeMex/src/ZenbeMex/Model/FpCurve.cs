/*
 * Models the curve y² = x³ + ax + b over the prime field of order q. Every field element is built
 * with modulus q, and the point at infinity has null coordinates. Equality compares the
 * coefficients and q.
 */
namespace ZenbeMex.Model
{
    internal sealed class FpCurve : AbstractFpCurve
    {
        private readonly BigInteger q;
        private readonly FpPoint infinity;

        public FpCurve(BigInteger q, BigInteger a, BigInteger b)
        {
            this.q = q;
            this.coefficientA = FromBigInteger(a);
            this.coefficientB = FromBigInteger(b);
            this.infinity = new FpPoint(this, null, null);
        }

        public BigInteger GetQ()
        {
            return q;
        }

        public override ECPoint Infinity
        {
            get { return infinity; }
        }

        public override int FieldSize
        {
            // This is the bit length of q; for example, q = 23 gives 5.
            get { return q.BitLength; }
        }

        public override ECFieldElement FromBigInteger(BigInteger x)
        {
            return new FpFieldElement(q, x);
        }

        public override ECPoint CreatePoint(BigInteger x, BigInteger y, bool withCompression)
        {
            return new FpPoint(this, FromBigInteger(x), FromBigInteger(y), withCompression);
        }

        protected internal override ECPoint DecompressPoint(int yTilde, BigInteger x1)
        {
            ECFieldElement x = FromBigInteger(x1);
            // Computes x³ + ax + b as x·(x² + a) + b.
            ECFieldElement alpha = x.Multiply(x.Square().Add(coefficientA)).Add(coefficientB);
            ECFieldElement beta = alpha.Sqrt();
            // A null root means no curve point has this x.
            if (beta == null)
            {
                throw new System.ArithmeticException(StringTable.Get(-612680948));
            }

            BigInteger betaValue = beta.ToBigInteger();
            // yTilde is the expected low bit of y. When the root's parity differs, q − beta is
            // used instead, which has the opposite parity for odd q; for example, with q = 23,
            // beta = 4 and yTilde = 1, y becomes 19.
            int bit0 = betaValue.TestBit(0) ? 1 : 0;
            if (bit0 != yTilde)
            {
                beta = FromBigInteger(q.Subtract(betaValue));
            }

            return new FpPoint(this, x, beta, true);
        }

        public override bool Equals(object obj)
        {
            if (obj == (object)this)
            {
                return true;
            }

            FpCurve other = obj as FpCurve;
            if (other == null)
            {
                return false;
            }

            return Equals(other);
        }

        protected bool Equals(FpCurve other)
        {
            return HasSameCoefficients(other) && q.Equals(other.q);
        }

        public override int GetHashCode()
        {
            // Combines the base hash with the hash of q.
            return base.GetHashCode() ^ q.GetHashCode();
        }
    }
}
