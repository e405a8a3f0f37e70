/// <summary>
/// Moves a color that fails the gamut test onto the boundary curve, working in LCh for the color's
/// hue. It draws a line from the color to the point at chroma zero and the lightness
/// boundary.Evaluate gives for that hue. It then halves lightness steps to find two boundary points
/// whose angle, seen from that point, lies within 0.005 degree of the line's angle, one on each
/// side. The result is where the line meets the chord through those two points. Colors that pass
/// isInGamut are left unchanged.
/// </summary>
internal sealed class CircleFitter : CircleFitterBase
{
    public CircleFitter()
    {
    }

    public void FitCircle(float[] color, FilterCallback isInGamut, CurveFunction boundary)
    {
        if (isInGamut(color))
        {
            return;
        }

        if (boundary == null)
        {
            throw new System.ArgumentNullException(ResourceStrings.GetString(-1405619985));
        }

        float[] array = new float[3];
        System.Array.Copy(color, array, array.Length);
        ColorSpaceConverter.DenormalizeLab(array);
        ColorSpaceConverter.LabToLch(array, array);
        float lightness = array[0];
        float chroma = array[1];
        float hue = array[2];

        float cuspLightness = boundary.Evaluate(hue);
        // Angle in degrees of the color as seen from the reference point at chroma zero.
        float targetAngle = (float)(System.Math.Atan2(chroma, cuspLightness - lightness) * 180.0 / 3.1415926535897931);

        float lowerChroma = -1f;
        float lowerLightness = -1f;
        float upperChroma = -1f;
        float upperLightness = -1f;
        float previous = cuspLightness;
        float probe = lightness;
        float probeChroma = boundary.Evaluate(hue, probe);
        // A negative chroma from the boundary means there is no boundary at this lightness, and
        // the color is left as it is.
        if (probeChroma < 0f)
        {
            return;
        }

        while (true)
        {
            double angleDifference = (float)System.Math.Atan2(probeChroma, cuspLightness - probe) * 180.0 / 3.1415926535897931 - targetAngle;
            // A non-positive difference moves the probe up by half its distance to the previous
            // probe; a positive one moves it down. A bound is recorded only within tolerance, and
            // the loop ends once both sides have one.
            if (angleDifference <= 0.0)
            {
                if (System.Math.Abs(angleDifference) <= 0.004999999888241291)
                {
                    lowerChroma = probeChroma;
                    lowerLightness = probe;
                    if (upperChroma >= 0f)
                    {
                        break;
                    }
                }

                float last = probe;
                probe += System.Math.Abs(previous - probe) / 2f;
                previous = last;
            }
            else
            {
                if (System.Math.Abs(angleDifference) <= 0.004999999888241291)
                {
                    upperChroma = probeChroma;
                    upperLightness = probe;
                    if (lowerChroma >= 0f)
                    {
                        break;
                    }
                }

                float last = probe;
                probe -= System.Math.Abs(previous - probe) / 2f;
                previous = last;
            }

            probeChroma = boundary.Evaluate(hue, probe);
        }

        // Line through the color (chroma, lightness) and the reference point (0, cuspLightness),
        // written as lightness = slope times chroma plus offset.
        double lineSlope = (cuspLightness - lightness) / (0.0 - chroma);
        double lineOffset = lightness - lineSlope * chroma;
        double edgeSlope = (upperLightness - lowerLightness) / (upperChroma - lowerChroma);
        // Intersection of that line with the chord between the lower and upper boundary points.
        double fittedChroma = (lowerLightness - edgeSlope * lowerChroma - lineOffset) / (lineSlope - edgeSlope);
        double fittedLightness = lineSlope * fittedChroma + lineOffset;
        array[0] = (float)fittedLightness;
        array[1] = (float)fittedChroma;
        array[2] = hue;
        ColorSpaceConverter.LchToLab(array, array);
        ColorSpaceConverter.NormalizeLab(array);
        // Writes the normalized Lab result back into the caller's array.
        System.Array.Copy(array, color, array.Length);
    }
}
