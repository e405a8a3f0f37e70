/// <summary>
/// Scales values by pixels per unit and rounds half up. For example, 96 pixels over 72 units turns
/// 10 into 13.
/// </summary>
internal struct PixelScale
{
    private float factor;

    public PixelScale(float units, int pixels)
    {
        factor = (float)pixels / units;
    }

    public int ToPixels(float value)
    {
        value *= factor;
        return (int)System.Math.Floor((double)(value + 0.5f));
    }
}
