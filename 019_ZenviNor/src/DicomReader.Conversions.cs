/// <summary>
/// Builds a Transform2 from an AffineMatrix7 by copying its six accessor values in order.
/// </summary>
internal static class ZgeExtensions {
    public static Transform2 ToBounds(this AffineMatrix7 matrix) {
        double m11 = matrix.esqx();
        double m12 = matrix.esqy();
        return new Transform2(m11, m12, (double)matrix.esqz(), (double)matrix.esra(), (double)matrix.esrb(), (double)matrix.esrc());
    }
}
