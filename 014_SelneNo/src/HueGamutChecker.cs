/// <summary>
/// Decides whether a Lab colour lies inside a gamut described by tables of maximum chroma over a
/// hue/lightness grid. Transform records the caller's filter and hands the values to the
/// transformer with Validate as its filter. During that transform, each validation goes to the
/// caller's filter if one was given, and otherwise to IsInGamut. IsInGamut converts to LCh and
/// compares the chroma with Lerp's bilinear table lookup. GetMaxChroma interpolates along hue
/// alone. As used here, GetRed gives the hue step (10 degrees) and GetGreen the lightness step (5).
/// </summary>
internal sealed class HueGamutChecker : IMatrixOperations
{
    private readonly IVectorTransformer transformer;
    private SampleFilter filter;
    private readonly float[][] chromaTable;
    private readonly float[] maxChromaTable;

    public void Transform(float[] values, SampleFilter sampleFilter)
    {
        // Kept in a field because Validate reads it later. A null filter makes Validate fall back
        // to IsInGamut.
        this.filter = sampleFilter;
        if (this.transformer != null)
        {
            this.transformer.Transform(values, new SampleFilter(this.Validate), this);
        }
    }

    public bool Validate(float[] values)
    {
        if (this.filter != null)
        {
            return this.filter(values);
        }

        return this.IsInGamut(values);
    }

    public float Lerp(float hue, float lightness)
    {
        if (lightness < this.GetMinLightness() || lightness > this.GetMaxLightness())
        {
            // Lightness outside 3.1373 to 100 returns -1, which IsInGamut treats as out of gamut.
            return -1f;
        }

        // Wraps hue into [0, 360): for example, -30 becomes 330 and 725 becomes 5.
        for (; hue < 0f; hue += 360f)
        {
            continue;
        }
        for (; hue >= 360f; hue -= 360f)
        {
            continue;
        }

        int hueIndex = (int)(hue / this.GetRed());
        float hueFraction = (hue - hueIndex * this.GetRed()) / this.GetRed();
        int lightnessIndex;
        float lightnessFraction;
        // Example: hue 25 and lightness 12 give hueIndex 2 and hueFraction 0.5. They also give
        // lightnessIndex (int)(7/5)+1 = 2 and lightnessFraction (12-10)/5 = 0.4. The result blends
        // rows 2 and 3 at columns 2 and 3.
        if (lightness < this.GetGreen())
        {
            lightnessIndex = 0;
            // Below lightness 5, the first cell runs from the minimum 3.1373 up to 5 rather than
            // from 0.
            lightnessFraction = (lightness - this.GetMinLightness()) / (this.GetGreen() - this.GetMinLightness());
        }
        else if (lightness >= this.GetMaxLightness())
        {
            lightnessIndex = 19;
            lightnessFraction = 1f;
        }
        else
        {
            lightnessIndex = (int)((lightness - this.GetGreen()) / this.GetGreen()) + 1;
            lightnessFraction = (lightness - lightnessIndex * this.GetGreen()) / this.GetGreen();
        }

        double lightnessWeight = 1d - lightnessFraction;
        double lower = this.chromaTable[hueIndex][lightnessIndex] * lightnessWeight + this.chromaTable[hueIndex][lightnessIndex + 1] * lightnessFraction;
        double upper = this.chromaTable[hueIndex + 1][lightnessIndex] * lightnessWeight + this.chromaTable[hueIndex + 1][lightnessIndex + 1] * lightnessFraction;
        return (float)(lower * (1d - hueFraction) + upper * hueFraction);
    }

    public float GetMaxChroma(float hue)
    {
        for (; hue < 0f; hue += 360f)
        {
            continue;
        }
        for (; hue >= 360f; hue -= 360f)
        {
            continue;
        }

        int hueIndex = (int)(hue / this.GetRed());
        float hueFraction = (hue - hueIndex * this.GetRed()) / this.GetRed();
        return (float)(this.maxChromaTable[hueIndex] * (1d - hueFraction) + this.maxChromaTable[hueIndex + 1] * hueFraction);
    }

    private bool IsInGamut(float[] values)
    {
        float[] lch = new float[3];
        // Works on a copy, so the caller's array is not changed; values must hold at least three
        // elements. After the conversion, index 0 is lightness, 1 is chroma and 2 is hue.
        System.Array.Copy(values, lch, lch.Length);
        LabPelviliaConverter.DenormalizeLab(lch);
        LabPelviliaConverter.LabToLch(lch, lch);
        float maxChroma = this.Lerp(lch[2], lch[0]);
        return maxChroma >= 0f && lch[1] <= maxChroma;
    }

    public float GetRed()
    {
        return 10f;
    }

    public float GetGreen()
    {
        return 5f;
    }

    public float GetMinLightness()
    {
        return 3.1373f;
    }

    public float GetMaxLightness()
    {
        return 100f;
    }
}
