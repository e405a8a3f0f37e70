/// <summary>
/// Immutable pair of TransformMatrix references: the constructor's light argument is returned by
/// FirstMatrix and dark by SecondMatrix.
/// </summary>
internal sealed class TransformPair
{
    private readonly TransformMatrix first;
    private readonly TransformMatrix second;

    public TransformPair(TransformMatrix light, TransformMatrix dark)
    {
        first = light;
        second = dark;
    }

    public TransformMatrix FirstMatrix()
    {
        return first;
    }

    public TransformMatrix SecondMatrix()
    {
        return second;
    }
}
