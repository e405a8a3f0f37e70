/// <summary>
/// Serialises a curve point and multiplies it by a scalar; subclasses report the parity of y, which
/// the compressed encoding needs.
/// </summary>
internal abstract class CurvePointBase2 : EllipticCurvePoint
{
    protected internal abstract bool HasOddY();

    /// <summary>
    /// Gives a single 0 byte for infinity, else the SEC 1 form: prefix 2 or 3 by y parity then x
    /// when compressed, or 4 then x then y, each coordinate padded to the same length.
    /// </summary>
    public override byte[] GetEncoded()
    {
        if (IsInfinity())
            return new byte[1];

        int length = IntegerEncoding.GetByteLength(x);
        byte[] xBytes = IntegerEncoding.ToUnsignedBytes(GetX().ToBigInteger(), length);
        byte[] encoded;
        if (compressed)
        {
            encoded = new byte[1 + xBytes.Length];
            encoded[0] = (byte)(HasOddY() ? 3 : 2);
        }
        else
        {
            byte[] yBytes = IntegerEncoding.ToUnsignedBytes(GetY().ToBigInteger(), length);
            encoded = new byte[1 + xBytes.Length + yBytes.Length];
            encoded[0] = 4;
            yBytes.CopyTo(encoded, 1 + xBytes.Length);
        }
        xBytes.CopyTo(encoded, 1);
        return encoded;
    }

    public override EllipticCurvePoint Multiply(BigNumber k)
    {
        if (k.GetSign() < 0)
            throw new System.ArgumentException("The multiplicator cannot be negative", "k");
        if (IsInfinity())
            return this;
        if (k.GetSign() == 0)
            return curve.GetInfinity();
        EnsurePrecomputed();
        return precomputed.Multiply(this, k, precomputedInfo);
    }
}
