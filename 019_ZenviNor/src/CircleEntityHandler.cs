/*
 * Adapts the circle exporter to full circles. It reports the CIRCLE type, always sweeps 0 to 360
 * degrees and uses the radius as the scale factor. It also stretches dash patterns so that a whole
 * number of repeats fits the circumference.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using System;

internal sealed class CircleEntityHandler : CircleEntityExporter
{
    [System.Runtime.CompilerServices.SpecialName]
    public override CadEntityTypeName GetEntityType()
    {
        return CadEntityTypeName.CIRCLE;
    }

    protected override void GetArcAngles(CadCircle cadCircle, bool result1, out float cadDxfStartAngle, out float cadDxfEndAngle)
    {
        cadDxfStartAngle = 0;
        cadDxfEndAngle = 360f;
    }

    protected override float GetScaleFactor(CadRenderer renderer, CadCircle cadCircle)
    {
        return (float)cadCircle.Radius;
    }

    protected override float[] ApplyDashPattern(CadRenderer renderer, CadCircle cadCircle, float patternLength, float[] pattern)
    {
        double verSize = patternLength * renderer.GetScaleFactor();
        // Worked example: a pattern length of 3 at renderer scale 2 gives verSize 6. A radius of
        // 10 gives a circumference of 62.83, or 10.47 repeats, which rounds to 10. Then lengthStep
        // is 6.283 and the dashes scale by 6 / 6.283, about 0.955.
        var entitiesNumber = 2 * Math.PI * cadCircle.Radius;
        var vectorLength = entitiesNumber / verSize;
        var entitiesCounter = (int)(vectorLength + 0.5);
        // When less than one full repeat fits around the circle, the pattern is returned unscaled.
        if (vectorLength >= 1)
        {
            if (patternLength > entitiesCounter)
            {
                entitiesCounter++;
            }

            var lengthStep = entitiesNumber / entitiesCounter;
            pattern = DashPatternHelper.ScaleDashes(pattern, (float)(verSize / lengthStep));
        }

        return pattern;
    }
}
