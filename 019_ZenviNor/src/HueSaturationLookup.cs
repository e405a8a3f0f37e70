/// <summary>
/// <para>
/// Checks CIE L*a*b* colors using the lookup table values.
/// </para>
/// </summary>
internal sealed class HueSaturationLookup : CurveFilter
{
    private readonly IFloatTransformer transformer;
    private FloatArrayPredicate rule;
    private readonly float[][] table;
    private readonly float[] hueTable;

    /// <summary>
    /// Transforms or checks the specified colors in the lookup table based on the color comparing rules.
    /// </summary>
    /// <param name="color">The input LAB color.</param>
    /// <param name="rule">The rule.</param>
    public void Transform(float[] color, FloatArrayPredicate rule)
    {
        this.rule = rule;
        if (transformer != null)
        {
            transformer.Transform(color, new FloatArrayPredicate(IsZero), this);
        }
    }

    /// <summary>
    /// Checks the specified color with the rule, or with the lookup table when there is no rule.
    /// </summary>
    /// <param name="color">The color.</param>
    /// <returns></returns>
    public bool IsZero(float[] color)
    {
        if (rule == null)
        {
            return CheckColor(color);
        }
        else
        {
            return rule(color);
        }
    }

    /// <summary>
    /// Gets the value from the lookup table for the specified variables.
    /// </summary>
    /// <param name="hue">The hue in degrees.</param>
    /// <param name="lightness">The lightness.</param>
    /// <returns>The interpolated table value, or -1 when the lightness is out of range.</returns>
    public float GetLimit(float hue, float lightness)
    {
        if (lightness < GetZ() || lightness > GetW())
        {
            return -1;
        }

        int hueIndex = 0;
        int lightnessIndex = 0;
        float hueFraction = 0;
        float lightnessFraction = 0;

        while (hue < 0)
        {
            hue += 360;
        }

        while (hue >= 360)
        {
            hue -= 360;
        }

        hueIndex = (int)(hue / GetX());
        hueFraction = (float)((hue - (hueIndex * GetX())) / GetX());
        if (lightness < GetY())
        {
            lightnessIndex = 0;
            lightnessFraction = (float)((lightness - GetZ()) /
                             (GetY() - GetZ()));
        }
        else if (lightness >= GetW())
        {
            lightnessIndex = 19;
            lightnessFraction = 1;
        }
        else
        {
            lightnessIndex = (int)((lightness - GetY()) / GetY()) + 1;
            lightnessFraction = (float)((lightness - (lightnessIndex * GetY())) / GetY());
        }

        double lightnessRest = 1 - lightnessFraction;
        double lower = (table[hueIndex][lightnessIndex] * lightnessRest) + (table[hueIndex][lightnessIndex + 1] * lightnessFraction);
        double upper = (table[hueIndex + 1][lightnessIndex] * lightnessRest) + (table[hueIndex + 1][lightnessIndex + 1] * lightnessFraction);
        return (float)((lower * (1 - hueFraction)) + (upper * hueFraction));
    }

    /// <summary>
    /// Gets the value from the hue lookup table for the specified angle.
    /// </summary>
    /// <param name="hue">The hue in degrees.</param>
    /// <returns></returns>
    public float Scale(float hue)
    {
        while (hue < 0)
        {
            hue += 360;
        }

        while (hue >= 360)
        {
            hue -= 360;
        }

        int hueIndex = (int)(hue / GetX());
        float hueFraction = (float)((hue - (hueIndex * GetX())) / GetX());
        return (float)((hueTable[hueIndex] * (1 - hueFraction)) + (hueTable[hueIndex + 1] * hueFraction));
    }

    /// <summary>
    /// Checks that the chroma of the color does not exceed the limit from the lookup table.
    /// </summary>
    /// <param name="color">The color.</param>
    /// <returns></returns>
    private bool CheckColor(float[] color)
    {
        var lab = new float[3];
        System.Array.Copy(color, lab, lab.Length);
        ColorSpaceConverter2.DenormalizeLabFromBytes(lab);
        float[] lch = ColorSpaceConverter2.LabToLch(lab);
        float limit = GetLimit(lch[2], lch[0]);
        if (!(limit < 0) && !(lch[1] > limit))
        {
            return true;
        }

        return false;
    }

    /// <returns>The hue step.</returns>
    public float GetX()
    {
        return 10;
    }

    /// <returns>The lightness step.</returns>
    public float GetY()
    {
        return 5;
    }

    /// <returns>The minimum lightness.</returns>
    public float GetZ()
    {
        return 3.1373f;
    }

    /// <returns>The maximum lightness.</returns>
    public float GetW()
    {
        return 100;
    }
}
