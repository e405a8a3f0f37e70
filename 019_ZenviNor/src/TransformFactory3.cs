/*
 * Creates ToleranceValue vectors from two floats and returns a fixed Transform2 built from -1, 0,
 * 0, -1, 0, 0.
 */
using ZenviNor.Extensions;

internal sealed class TransformFactory3 : IVectorFactory
{
    public ToleranceValue CreateVector(float x, float y)
    {
        return new ToleranceValue(x, y);
    }

    public Transform2 GetBounds()
    {
        return new Transform2(-1d, 0.0d, 0.0d, -1d, 0d, 0d);
    }
}
