/// <summary>
/// Holds a ColorMatrix2 transform and a float weight array through plain get and set pairs that
/// store the given references unchanged.
/// </summary>
internal sealed class ConvolutionSettings : FilterableBase
{
    private ColorMatrix2 transform;
    private float[] weights;

    public ColorMatrix2 GetTransform()
    {
        return transform;
    }

    public void SetTransform(ColorMatrix2 value)
    {
        transform = value;
    }

    public float[] GetWeights()
    {
        return weights;
    }

    public void SetWeights(float[] value)
    {
        weights = value;
    }
}
