using System;

/// <summary>
/// Moves a color onto the nearest point of a lightness/chroma curve.
/// </summary>
internal sealed class CurveProjector : CircleFitterBase
{
    public CurveProjector()
    {
    }

    #region Methods

    /// <summary>
    /// Replaces the specified color by the nearest point of the curve, keeping its hue.
    /// </summary>
    /// <param name="inData">Color data.</param>
    /// <param name="filter">Returns true when the color is to be left unchanged.</param>
    /// <param name="curve">The curve to project onto.</param>
    public void ProjectOntoCurve(float[] inData, FilterCallback filter, CurveFunction curve)
    {
        // The filter runs before the null check, so a filtered color returns even when no curve is
        // given.
        if (filter(inData))
        {
            return;
        }

        if (curve == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405619975));
        }

        float[] arrLch = new float[3];
        // Only the first three channels are used and written back; any extra entries keep their
        // values.
        Array.Copy(inData, arrLch, arrLch.Length);
        ColorSpaceConverter.DenormalizeLab(arrLch);
        ColorSpaceConverter.LabToLch(arrLch, arrLch);

        float lum = arrLch[0];
        float chroma = arrLch[1];
        float hue = arrLch[2];
        // 7000 acts as an "infinite" starting distance, larger than any possible L/C distance, so
        // the first sample always wins.
        float newLum = 7000;
        float newChroma = 7000;
        float distance = 7000;

        // The curve is sampled at 5000 equal lightness steps; for a range of 0 to 100 each step is
        // 0.02. The maximum itself is never sampled.
        float lumDiff = (curve.GetMaximum() - curve.GetMinimum()) / 5000.0f;
        float curLum = curve.GetMinimum();
        for (int step = 0; step < 5000; step++)
        {
            // Hue is fixed, so the search runs only over lightness and chroma.
            float curChroma = curve.Evaluate(hue, curLum);
            float dl = (float)Math.Sqrt((curLum - lum) * (curLum - lum) + (curChroma - chroma) * (curChroma - chroma));
            if (dl < distance)
            {
                distance = dl;
                newLum = curLum;
                newChroma = curChroma;
            }

            curLum += lumDiff;
        }

        arrLch[0] = newLum;
        arrLch[1] = newChroma;
        arrLch[2] = hue;

        ColorSpaceConverter.LchToLab(arrLch, arrLch);
        ColorSpaceConverter.NormalizeLab(arrLch);

        Array.Copy(arrLch, inData, arrLch.Length);
    }
    #endregion
}
