/// <summary>
/// Multiplies integers by num/num2. If num2 is not positive, the factor stays zero and Scale
/// returns zero.
/// </summary>
internal sealed class ScaleConverter
{
    private float factor;

    public ScaleConverter(float num, int num2)
    {
        if (num2 > 0)
        {
            factor = num / (float)num2;
        }
    }

    public float Scale(int num)
    {
        return (float)num * factor;
    }
}
