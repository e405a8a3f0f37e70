/// <summary>
/// Chooses whichever of the three neighbouring bytes lies closest to left + above - upperLeft.
/// </summary>
internal sealed class PaethPredictor
{
    public PaethPredictor()
    {
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public static byte Predict(byte left, byte above, byte upperLeft)
    {
        int estimate = left + above - upperLeft;
        int distanceLeft = System.Math.Abs(estimate - left);
        int distanceAbove = System.Math.Abs(estimate - above);
        int distanceUpperLeft = System.Math.Abs(estimate - upperLeft);
        // Ties favour left, then above, then upperLeft. For example, 10, 20 and 15 give distances
        // 5, 5 and 0, so upperLeft is returned.
        if (distanceLeft <= distanceAbove && distanceLeft <= distanceUpperLeft)
        {
            return left;
        }
        if (distanceAbove > distanceUpperLeft)
        {
            return upperLeft;
        }
        return above;
    }
}
