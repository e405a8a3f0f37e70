/// <summary>
/// Holds three independent float values, each with a plain getter and setter and no validation. All
/// three start at zero, and the rest comes from BrushStyle.
/// </summary>
internal sealed class SpacingValues : BrushStyle
{
    private float primaryValue;

    private float secondaryValue;

    private float tertiaryValue;

    public float GetPrimaryValue()
    {
        return primaryValue;
    }

    public void SetPrimaryValue(float value)
    {
        primaryValue = value;
    }

    public float GetSecondaryValue()
    {
        return secondaryValue;
    }

    public void SetSecondaryValue(float value)
    {
        secondaryValue = value;
    }

    public float GetTertiaryValue()
    {
        return tertiaryValue;
    }

    public void SetTertiaryValue(float value)
    {
        tertiaryValue = value;
    }
}
