/*
 * Pulls a color that fails the predicate onto the boundary described by the curve, keeping its
 * hue. The first three components are turned into Lab and then LCh. The lightness of the color is
 * stepped by halving steps until two boundary points are found that lie within 0.005 degrees on
 * either side of the line from the color to the curve's target lightness on the grey axis. The two
 * lines are then intersected, and that point becomes the new lightness and chroma. The result is
 * written back into the same array.
 */
using System;

internal sealed class BisectionSolver : IFloatTransformer
{
    public void Transform(float[] color, FloatArrayPredicate predicate, CurveFilter curve)
    {
        if (predicate.Invoke(color))
        {
            return;
        }

        // The curve is only checked once the predicate has rejected the color, so a null curve is
        // allowed for colors that already pass.
        if (curve == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923704512));
        }

        float[] cieLAB = new float[3];
        Array.Copy(color, cieLAB, cieLAB.Length);
        ColorSpaceConverter2.DenormalizeLabFromBytes(cieLAB);
        float[] hueCh = ColorSpaceConverter2.LabToLch(cieLAB);
        float lucidity = hueCh[0];
        float chroma = hueCh[1];
        float hueAngle = hueCh[2];
        float targetLucidity = curve.Scale(hueAngle);
        // This is the angle of the line from (chroma, lightness) to the grey-axis point (0,
        // targetLucidity), in degrees. Boundary points are later measured against this angle.
        float hue = (float)(Math.Atan2(chroma, targetLucidity - lucidity) * 180d / Math.PI);

        // Here a and b hold a boundary (chroma, lightness) pair on the non-positive side of the
        // line, and c and d hold one on the positive side. The value -1 marks a pair that has not
        // been found yet, which works because chroma is never negative.
        float a = -1f;
        float b = -1f;
        float c = -1f;
        float d = -1f;

        float prevColor = targetLucidity;
        float color2 = lucidity;
        float hueColor = curve.Evaluate(hueAngle, color2);
        // A negative boundary chroma at the start lightness means there is no boundary for this
        // hue, so the color is left as it is.
        if (hueColor < 0f)
        {
            return;
        }

        while (true)
        {
            // This is the signed angle difference between the current boundary point and the line,
            // seen from the target lightness. Its sign says which way lightness must move.
            double hueVal = (float)Math.Atan2(hueColor, targetLucidity - color2) * 180d / Math.PI - hue;
            if (hueVal <= 0d)
            {
                if (Math.Abs(hueVal) <= 0.005f)
                {
                    a = hueColor;
                    b = color2;

                    if (c >= 0f)
                    {
                        break;
                    }
                }

                float c2 = color2;
                // Each step moves by half the gap to the previous lightness, as in bisection. The
                // loop exits only after both sides have been recorded within 0.005 degrees.
                color2 += (float)(Math.Abs(prevColor - color2) / 2d);
                prevColor = c2;
            }
            else
            {
                if (Math.Abs(hueVal) <= 0.005f)
                {
                    c = hueColor;
                    d = color2;
                    if (a >= 0f)
                    {
                        break;
                    }
                }

                float c7 = color2;
                color2 -= (float)(Math.Abs(prevColor - color2) / 2d);
                prevColor = c7;
            }

            hueColor = curve.Evaluate(hueAngle, color2);
        }

        // This is the line through the color and (0, targetLucidity) in the chroma-lightness
        // plane. Its intercept works out to targetLucidity itself, since the line passes through
        // chroma 0 there.
        double slope = (targetLucidity - lucidity) / (0d - chroma);
        double yIntrcpt = lucidity - slope * chroma;
        // The chord through the two bracketing boundary points stands in for the curve. Where it
        // crosses the color's line gives the new chroma (xIntrcpt) and lightness (abIntrcpt).
        double abSlope = (d - b) / (c - a);
        double xIntrcpt = (b - abSlope * a - yIntrcpt) / (slope - abSlope);
        double abIntrcpt = slope * xIntrcpt + yIntrcpt;
        hueCh[0] = (float)abIntrcpt;
        hueCh[1] = (float)xIntrcpt;
        hueCh[2] = hueAngle;
        cieLAB = ColorSpaceConverter2.LchToLab(hueCh);
        ColorSpaceConverter2.NormalizeLabForBytes(cieLAB);

        Array.Copy(cieLAB, color, cieLAB.Length);
    }
}
