/// <summary>
/// Holds a horizontal and a vertical scale value on top of SizedFilter through plain getters and
/// setters; both read as 0 until set.
/// </summary>
internal sealed class FloatPairState
    : SizedFilter
{
    private float horizontalScale;

    private float verticalScale;

    public float GetHorizontalScale()
    {
        return horizontalScale;
    }

    public void SetHorizontalScale(float value)
    {
        horizontalScale = value;
    }

    public float GetVerticalScale()
    {
        return verticalScale;
    }

    public void SetVerticalScale(float value)
    {
        verticalScale = value;
    }
}
