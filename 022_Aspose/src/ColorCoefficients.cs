/// <summary>
/// Holds two separator characters shared by all instances and five float coefficients whose
/// defaults are set where the fields are declared.
/// </summary>
internal sealed class ColorCoefficients
{
    private static char[] separators = { '\r', '\u0003' };
    private float primaryScale = 0.583f;
    private float primaryOffset = 0.333f;
    private float secondaryScale = 0.583f;
    private float secondaryOffset = 0.333f;
    private float intensity = 0.7f;

    public ColorCoefficients()
    {
    }
}
