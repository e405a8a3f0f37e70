/*
 * Converts a STEP trimmed curve whose basis is a line into one segment. It takes a start point and
 * a length from the trimming preference, then steps from the start along the line's direction by
 * that length. Anything other than a trimmed line with a point and both trim points yields
 * nothing.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Stp.Items;
using ZenviNor.Primitives;

internal sealed class TrimmedLineConverter : ItemConverter
{
    public override int GetCurveKind() { return 2; }

    public override List<StepItemType> GetSupportedItemTypes() { return new List<StepItemType> { StepItemType.TrimmedCurve }; }

    public override System.Collections.Generic.IEnumerable<BoundaryElement> Convert(ZenviNor.FileFormats.Stp.Items.StepRepresentationItem a, ConversionContext b)
    {
        StepTrimmedCurve trimmedCurve = a as StepTrimmedCurve;
        if (trimmedCurve == null) yield break;

        StepLine line = trimmedCurve.Curve as StepLine;
        if (line == null) yield break;

        if (line.Point == null || trimmedCurve.Trim1Point == null || trimmedCurve.Trim2Point == null) yield break;

        // With a preference other than Cartesian or Parameter, the length stays 0, so the start
        // and end coincide.
        double length = 0d;
        StepTrimmingPreference preference = trimmedCurve.TrimmingPreference;
        if (preference == StepTrimmingPreference.Cartesian)
        {
            length = Point3D.Distance(
                new Point3D(trimmedCurve.Trim1Point.X, trimmedCurve.Trim1Point.Y, trimmedCurve.Trim1Point.Z),
                new Point3D(trimmedCurve.Trim2Point.X, trimmedCurve.Trim2Point.Y, trimmedCurve.Trim2Point.Z));
        }
        else if (preference == StepTrimmingPreference.Parameter)
        {
            // The absolute value makes the length non-negative even when Trim2Param is below
            // Trim1Param.
            length = Math.Abs(trimmedCurve.Trim2Param - trimmedCurve.Trim1Param);
        }

        StepDirection direction = line.Vector.Direction;
        double startX = line.Point.X, startY = line.Point.Y, startZ = line.Point.Z;
        // For the Parameter preference, with point (0,0,0), direction (1,0,0) and trims 2 and 5,
        // the start is (2,0,0), the length is 3 and the end is (5,0,0).
        if (preference == StepTrimmingPreference.Cartesian)
        {
            startX = trimmedCurve.Trim1Point.X;
            startY = trimmedCurve.Trim1Point.Y;
            startZ = trimmedCurve.Trim1Point.Z;
        }
        else if (preference == StepTrimmingPreference.Parameter)
        {
            startX += direction.X * trimmedCurve.Trim1Param;
            startY += direction.Y * trimmedCurve.Trim1Param;
            startZ += direction.Z * trimmedCurve.Trim1Param;
        }
        BoundingBox2D start = new BoundingBox2D(startX, startY, startZ);
        bynw(start, b);
        // The end is the first trim moved along the line's direction by the length.
        BoundingBox2D end = new BoundingBox2D(
            startX + direction.X * length,
            startY + direction.Y * length,
            startZ + direction.Z * length);
        bynw(end, b);

        yield return FaceTriangles.cnxr(start, end);
    }
}
