/*
 * Replaces a color's lightness and chroma with the nearest sampled pair of lightness and
 * pattern.Scale(hue, lightness), keeping the hue. The first three values are converted to LCh for
 * the search and written back as normalized Lab.
 */
using System;

internal sealed class HueLightnessSolver : IVertexFilter
{
    public HueLightnessSolver()
    {
    }
    public void Apply(float[] values, Predicate2 skip, IDashPattern pattern)
    {
        // The skip test runs before the null check, so a skipped color needs no pattern.
        if (skip(values))
            return;
        if (pattern == null)
            throw new ArgumentNullException(StringTable.GetString(1522886157));
        float[] lch = new float[3];
        Array.Copy(values, lch, lch.Length);
        LabPelviliaConverter.DenormalizeLab(lch);
        LabPelviliaConverter.LabToLch(lch, lch);
        float lightness;
        int i;
        float chroma;
        float targetLightness = lch[0];
        float targetChroma = lch[1];
        float hue = lch[2];
        float bestLightness = 7000;
        float bestChroma = 7000;
        float bestDistance = 7000;
        float distance;
        // Takes 5000 evenly spaced lightness samples from GetMiter(), stopping one step short of
        // GetDash(). With 0 and 100, the step is 0.02 and the last sample is 99.98.
        float increment = (pattern.GetDash() - pattern.GetMiter()) / 5000.0f;
        lightness = pattern.GetMiter();
        for (i = 0; i < 5000; i++)
        {
            chroma = pattern.Scale(hue, lightness);
            distance = (float)Math.Sqrt((lightness - targetLightness) * (lightness - targetLightness) + (chroma - targetChroma) * (chroma - targetChroma));
            // The strict comparison keeps the first of equally near samples. If no sample comes
            // nearer than 7000, the 7000 starting values are written back.
            if (distance < bestDistance)
            {
                bestDistance = distance;
                bestLightness = lightness;
                bestChroma = chroma;
            }
            lightness += increment;
        }
        lch[0] = bestLightness;
        lch[1] = bestChroma;
        lch[2] = hue;
        LabPelviliaConverter.LchToLab(lch, lch);
        LabPelviliaConverter.NormalizeLab(lch);
        Array.Copy(lch, values, lch.Length);
    }
}
