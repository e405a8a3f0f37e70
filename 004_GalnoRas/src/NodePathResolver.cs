/// <summary>
/// Multiplies an elliptic curve point P by scalar k by scanning the bits of 3k from its
/// second-highest bit down to bit 1. Each step doubles the result, then adds P where only 3k's bit
/// is set, or −P where only k's bit is set.
/// </summary>
internal sealed class NodePathResolver : IStyleMerger {
    public EllipticCurvePoint Merge(EllipticCurvePoint point, BigNumber scalar, ArrayHolderBase precomputed) {
        BigNumber tripled = scalar.Multiply(BigNumber.Three);
        EllipticCurvePoint alternate = point.Negate();
        EllipticCurvePoint result = point;
        for (int bit = tripled.GetBitLength() - 2; bit > 0; bit--) {
            result = result.Twice();
            bool tripledBit = tripled.TestBit(bit);
            bool scalarBit = scalar.TestBit(bit);
            if (tripledBit != scalarBit) {
                result = result.Add((!tripledBit) ? alternate : point);
            }
        }

        return result;
    }
}
