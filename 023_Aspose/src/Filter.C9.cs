/*
 * Computes the Paeth predictor, returning whichever of the three bytes lies nearest to a + b - c.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class PaethFilter
{
    public PaethFilter()
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static byte Predict(byte pixelA, byte b, byte c)
    {
        int num = (int)pixelA + (int)b - (int)c;
        int x = Math.Abs(num - (int)pixelA);
        int y = Math.Abs(num - (int)b);
        int z = Math.Abs(num - (int)c);
        // Ties favour a, then b: for 10, 20 and 15 the estimate is 15, with distances 5, 5 and 0,
        // so c wins.
        if (x <= y && x <= z)
            return pixelA;
        return y <= z ? b : c;
    }
}
