/// <summary>
/// Builds vectors with x and y swapped, and a transform that mirrors y and then has Rotate(270)
/// applied.
/// </summary>
internal sealed class TransformFactory : IVectorFactory
{
    public ToleranceValue CreateVector(float x, float y)
    {
        return new ToleranceValue(y, x);
    }

    public Transform2 GetBounds()
    {
        Transform2 transform = new Transform2(1d, 0d, 0d, -1d, 0d, 0d);
        transform.Rotate(270d);
        return transform;
    }
}
