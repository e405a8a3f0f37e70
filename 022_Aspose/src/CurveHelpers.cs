/// <summary>
/// Declares a double-to-double curve delegate and a closure class pairing one with an input.
/// </summary>
internal static class CurveHelpers
{
    private sealed class CurveClosure
    {
        public CurveFunction curve;

        public double input;

        public CurveClosure()
        {
        }
    }

    public delegate double CurveFunction(double value);
}
