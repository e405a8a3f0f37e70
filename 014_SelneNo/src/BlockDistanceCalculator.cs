/// <summary>
/// Computes a squared-distance score between two pixel blocks over three components per pixel, and
/// stops as soon as a threshold is passed.
/// </summary>
internal static class BlockDistanceCalculator {
    /// <summary>
    /// a and b hold s paired pixel indices of the form row*width + column. djei supplies the width,
    /// djeg the row stride and djeo the per-pixel step. Each pixel's three values in g are compared
    /// with the matching three in l. Once the sum passes c the loop stops, so the returned value is
    /// only a partial total.
    /// </summary>
    internal static double ComputeBlockDistance(int[] a, int[] b, double c, double[] g, double[] l, ColorData2 n, ColorData2 o, int s) {
        double num = 0.0;
        var num2 = n.djeg();
        var num3 = o.djeg();
        var l2 = n.djeo();
        var l3 = o.djeo();
        var widthA = n.djei();
        var widthB = o.djei();
        for (var i = 0; i < s; i++) {
            var num4 = a[i];
            var num5 = b[i];
            if (num4 != -1 && num5 != -1) {
                var num6 = num4 / widthA;
                var num7 = num4 % widthA;
                var num8 = num2 * num6 + num7 * l2;
                var num9 = num5 / widthB;
                var num10 = num5 % widthB;
                var num11 = num3 * num9 + num10 * l3;
                var num12 = g[num8] - l[num11];
                var num13 = g[num8 + 1] - l[num11 + 1];
                var num14 = g[num8 + 2] - l[num11 + 2];
                num += num12 * num12 + num13 * num13 + num14 * num14;
            } else {
                // A pair with -1 on either side adds the fixed penalty 32668.1151 instead of a
                // real distance.
                num += 32668.1151;
            }
            if (num > c) {
                break;
            }
        }
        return num;
    }
}
