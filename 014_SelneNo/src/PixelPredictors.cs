/*
 * Predicts a packed ARGB pixel from neighbours that are already known: the pixel to the left and
 * entries of the row above, indexed around column x. The predictors combine these with per-byte
 * helpers that handle all four channels of an int at once. They either average without carry
 * between bytes, add and subtract with a clamp on each channel, or pick whichever neighbour the
 * Select gradient test favours. Callers choose a predictor by index in the predictors table.
 */
using System;

internal static class PixelPredictors {
    /// <summary>
    /// There are sixteen entries: indices 0 to 13 map to their own predictor, and 14 and 15 fall
    /// back to Predictor0. Predictors that read top[x - 1] need x to be at least 1, and those that
    /// read top[x + 1] need x + 1 to lie inside the array.
    /// </summary>
    public static readonly IntCallback[] predictors = new IntCallback[] {
        new IntCallback(Predictor0), new IntCallback(Predictor1), new IntCallback(Predictor2), new IntCallback(Predictor3),
        new IntCallback(Predictor4), new IntCallback(Predictor5), new IntCallback(Predictor6), new IntCallback(Predictor7),
        new IntCallback(Predictor8), new IntCallback(Predictor9), new IntCallback(Predictor10), new IntCallback(Predictor11),
        new IntCallback(Predictor12), new IntCallback(Predictor13), new IntCallback(Predictor0), new IntCallback(Predictor0)
    };
    private static int AddSubtractComponent(int a, int b, int c) {
        return Clip255(a + b - c);
    }
    private static int AddSubtractHalfComponent(int a, int b) {
        // Integer division truncates toward zero before the clamp, e.g. a = 3 and b = 10 give 3 +
        // (-3) = 0.
        return Clip255(a + (a - b) / 2);
    }
    private static int Average2(int a, int b) {
        // Masking a XOR b with 0xFEFEFEFE drops the low bit of each byte before the shift, so no
        // bit leaks into the neighbouring channel. The result is the floored mean of each byte,
        // e.g. bytes 3 and 6: (5 & 0xFE) >> 1 = 2, plus 3 & 6 = 2, gives 4.
        return (int)(((a ^ b) & 4278124286L) >> 1) + (a & b);
    }
    private static int Average3(int a, int b, int c) {
        return Average2(Average2(a, c), b);
    }
    private static int Average4(int a, int b, int c, int d) {
        return Average2(Average2(a, b), Average2(c, d));
    }
    private static int ClampAddSubtractFull(int a, int b, int c) {
        long first = 4294967295L & a;
        long second = 4294967295L & b;
        long third = 4294967295L & c;
        int alpha = AddSubtractComponent((int)(first >> 24), (int)(second >> 24), (int)(third >> 24));
        int red = AddSubtractComponent((int)(first >> 16) & 255, (int)(second >> 16) & 255, (int)(third >> 16) & 255);
        int green = AddSubtractComponent((int)(first >> 8 & 255L), (int)(second >> 8 & 255L), (int)(third >> 8 & 255L));
        int blue = AddSubtractComponent((int)(first & 255L), (int)(second & 255L), (int)third & 255);
        return alpha << 24 | red << 16 | green << 8 | blue;
    }
    private static int ClampAddSubtractHalf(int a, int b, int c) {
        long average = 4294967295L & Average2(a, b);
        long other = 4294967295L & c;
        int alpha = AddSubtractHalfComponent((int)(average >> 24), (int)(other >> 24));
        int red = AddSubtractHalfComponent((int)(average >> 16 & 255L), (int)(other >> 16 & 255L));
        int green = AddSubtractHalfComponent((int)(average >> 8 & 255L), (int)(other >> 8 & 255L));
        int blue = AddSubtractHalfComponent((int)(average & 255L), (int)(other & 255L));
        return alpha << 24 | red << 16 | green << 8 | blue;
    }
    private static int Clip255(int value) {
        // Values from 0 to 255 pass through unchanged. Otherwise the top byte of the complement
        // clamps the value, e.g. -5 gives 0 and 300 gives 255, for the channel sums this class
        // produces.
        long unsigned = 4294967295L & value;
        if (unsigned < 256L) {
            return value;
        }
        return (int)((4294967295L & ~unsigned) >> 24);
    }
    private static int Predictor0(int left, int[] top, int x) {
        // This is 0xFF000000: alpha 255, with red, green and blue all zero.
        return -16777216;
    }
    private static int Predictor1(int left, int[] top, int x) {
        return left;
    }
    private static int Predictor10(int left, int[] top, int x) {
        return Average4(left, top[x - 1], top[x], top[x + 1]);
    }
    private static int Predictor11(int left, int[] top, int x) {
        return Select(top[x], left, top[x - 1]);
    }
    private static int Predictor12(int left, int[] top, int x) {
        return ClampAddSubtractFull(left, top[x], top[x - 1]);
    }
    private static int Predictor13(int left, int[] top, int x) {
        return ClampAddSubtractHalf(left, top[x], top[x - 1]);
    }
    private static int Predictor2(int left, int[] top, int x) {
        return top[x];
    }
    private static int Predictor3(int left, int[] top, int x) {
        return top[x + 1];
    }
    private static int Predictor4(int left, int[] top, int x) {
        return top[x - 1];
    }
    private static int Predictor5(int left, int[] top, int x) {
        return Average3(left, top[x], top[x + 1]);
    }
    private static int Predictor6(int left, int[] top, int x) {
        return Average2(left, top[x - 1]);
    }
    private static int Predictor7(int left, int[] top, int x) {
        return Average2(left, top[x]);
    }
    private static int Predictor8(int left, int[] top, int x) {
        return Average2(top[x - 1], top[x]);
    }
    private static int Predictor9(int left, int[] top, int x) {
        return Average2(top[x], top[x + 1]);
    }
    private static int Select(int a, int b, int c) {
        long first = 4294967295L & a;
        long second = 4294967295L & b;
        long third = 4294967295L & c;
        // For each channel it sums |b - c| - |a - c|, with a = top, b = left and c = top-left. A
        // total of zero or less returns top, otherwise left. When top equals top-left every term
        // is nonnegative, so a left pixel that differs in any channel gives left.
        return (int)(Sub3((int)(first >> 24), (int)(second >> 24), (int)(third >> 24))
            + Sub3((int)(first >> 16 & 255L), (int)(second >> 16 & 255L), (int)(third >> 16 & 255L))
            + Sub3((int)(first >> 8 & 255L), (int)(second >> 8 & 255L), (int)(third >> 8 & 255L))
            + Sub3((int)first & 255, (int)(second & 255L), (int)(third & 255L)) <= 0 ? first : second);
    }
    private static int Sub3(int a, int b, int c) {
        return Math.Abs(b - c) - Math.Abs(a - c);
    }
}
