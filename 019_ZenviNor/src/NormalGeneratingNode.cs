/*
 * Reads and attaches PixelProfile elements that carry three three-component float arrays and a
 * fourth derived or stored one. ReadEntity pulls the arrays from the state's header and reads a
 * mode byte only when the state index is at least 1215. It then either reads the fourth array,
 * when mode bit 0 is set, or computes it as the centre of the circle through the three stored
 * points. A null state, a non-PixelProfile element, a missing header or any exception while
 * reading makes ReadEntity return false. ProcessEntity adds the profile to the children of the top
 * stacked element, if there is one, before handing it to the base class.
 */
using System;

internal abstract class NormalGeneratingNode : CodecBase4
{
    internal int Dimensions()
    {
        return 3;
    }

    internal override bool ReadEntity(IRenderState2 state, StyledElement element)
    {
        if (state == null)
            return false;

        PixelProfile profile = element as PixelProfile;
        if (profile == null)
            return false;

        if (state.GetHeader() == null)
            return false;

        try
        {
            // These reads consume consecutive values from the header, so their order matters.
            profile.SetCoefficients(state.GetHeader().ReadFloats(Dimensions()));
            profile.SetBias(state.GetHeader().ReadFloats(Dimensions()));
            profile.SetScale(state.GetHeader().ReadFloats(Dimensions()));

            if (state.GetIndex() >= 1215)
                profile.SetMode(state.GetHeader().ReadBytes(1)[0]);
            else
                profile.SetMode(0);

            // Mode bit 0 selects whether the fourth array comes from the stream or is derived
            // here.
            if ((profile.GetMode() & 1) != 0)
                profile.SetMatrix(state.GetHeader().ReadFloats(Dimensions()));
            else
                ComputeCenter(ref profile);
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
    {
        if (state == null)
            return false;

        PixelProfile profile = element as PixelProfile;
        if (profile == null)
            return false;

        if (state.GetStack().Count > 0)
            state.GetStack().Peek().GetChildren().Add(profile);

        return base.ProcessEntity(state, profile);
    }

    // Center of the circle through the three stored points, found by Cramer's rule
    // on the two bisector planes and the plane holding the points.
    private void ComputeCenter(ref PixelProfile profile)
    {
        if (profile.GetCoefficients() == null || profile.GetCoefficients().Length < Dimensions())
            return;
        if (profile.GetBias() == null || profile.GetBias().Length < Dimensions())
            return;
        if (profile.GetScale() == null || profile.GetScale().Length < Dimensions())
            return;

        float[] first = profile.GetCoefficients();
        float[] second = profile.GetBias();
        float[] third = profile.GetScale();

        float[] middleFirstSecond = new float[]
        {
            (first[0] + second[0]) / 2f,
            (first[1] + second[1]) / 2f,
            (first[2] + second[2]) / 2f
        };
        float[] planeFirstSecond = CurveGeometry.BisectorPlane(first, second, middleFirstSecond);

        float[] middleFirstThird = new float[]
        {
            (first[0] + third[0]) / 2f,
            (first[1] + third[1]) / 2f,
            (first[2] + third[2]) / 2f
        };
        float[] planeFirstThird = CurveGeometry.BisectorPlane(first, third, middleFirstThird);
        float[] planeOfPoints = CurveGeometry.PlaneThroughPoints(first, second, third);

        float[] columnX = new float[] { planeFirstSecond[0], planeFirstThird[0], planeOfPoints[0] };
        float[] columnY = new float[] { planeFirstSecond[1], planeFirstThird[1], planeOfPoints[1] };
        float[] columnZ = new float[] { planeFirstSecond[2], planeFirstThird[2], planeOfPoints[2] };
        float[] constants = new float[] { -planeFirstSecond[3], -planeFirstThird[3], -planeOfPoints[3] };
        float determinant = CurveGeometry.Determinant(columnX, columnY, columnZ);

        // The result array is allocated before the degenerate check, so both outcomes leave a
        // three-element array.
        profile.SetMatrix(new float[Dimensions()]);

        // With a near-zero determinant or with collinear or repeated points there is no unique
        // circle. The midpoint of the first and third points is used instead and the profile is
        // flagged as extended, so (0,0,0), (1,0,0), (2,0,0) gives (1,0,0).
        if (Math.Abs(determinant) < float.Epsilon || PointsAreCollinear(first, second, third))
        {
            profile.GetMatrix()[0] = middleFirstThird[0];
            profile.GetMatrix()[1] = middleFirstThird[1];
            profile.GetMatrix()[2] = middleFirstThird[2];
            profile.SetExtended(true);
            return;
        }

        // Each coordinate is the determinant with its own column replaced by the constants,
        // divided by the system determinant.
        profile.GetMatrix()[0] = CurveGeometry.Determinant(constants, columnY, columnZ) / determinant;
        profile.GetMatrix()[1] = CurveGeometry.Determinant(columnX, constants, columnZ) / determinant;
        profile.GetMatrix()[2] = CurveGeometry.Determinant(columnX, columnY, constants) / determinant;
    }

    // True when the three points are repeated or lie on one line within float rounding.
    private static bool PointsAreCollinear(float[] a, float[] b, float[] c)
    {
        float ux = b[0] - a[0], uy = b[1] - a[1], uz = b[2] - a[2];
        float vx = c[0] - a[0], vy = c[1] - a[1], vz = c[2] - a[2];
        float cx = uy * vz - uz * vy, cy = uz * vx - ux * vz, cz = ux * vy - uy * vx;
        float crossSquared = cx * cx + cy * cy + cz * cz;
        float lengthsSquared = (ux * ux + uy * uy + uz * uz) * (vx * vx + vy * vy + vz * vz);
        // This tests whether the squared sine of the angle between the two edge vectors is at most
        // 1e-12. A zero-length edge gives 0 <= 0 and counts as collinear.
        return crossSquared <= 1e-12f * lengthsSquared;
    }
}
