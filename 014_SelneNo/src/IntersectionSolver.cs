/*
 * Moves a three-value color that fails a predicate onto a boundary supplied by an IDashPattern.
 * LabPelviliaConverter takes it out of normalized Lab and into an LCh form. The code then bisects
 * on the first value until the angle to the boundary matches within 0.005 degrees on both sides.
 * Two lines are intersected to get the new first and second values, and the result is converted
 * back and written into x in place.
 */
using System;

internal sealed class IntersectionSolver : IVertexFilter
{
    public IntersectionSolver()
        : base()
    {
    }

    public void Apply(float[] x, Predicate2 y, IDashPattern z)
    {
        // A color that already satisfies the predicate is left unchanged; the shape is checked for
        // null only after this test.
        if (y(x))
            return;

        if (z == null)
            throw new ArgumentNullException("shape");

        // Only the first three values are copied and later written back, so any further elements
        // of x are untouched.
        float[] x_old = new float[3];
        Array.Copy(x, x_old, x_old.Length);

        LabPelviliaConverter.DenormalizeLab(x_old);
        LabPelviliaConverter.LabToLch(x_old, x_old);

        float rx = x_old[0], ry = x_old[1], z0 = x_old[2];
        float x0 = z.Offset(z0);
        float angle = (float)(Math.Atan2(ry, x0 - rx) * 180d / Math.PI);

        float left = -1, right = -1, left_angle = -1, right_angle = -1, x0_temp = x0;

        float rx_mid = rx;
        float x0_mid = z.Scale(z0, rx_mid);
        // If Scale gives a negative value at the starting point, the color is left unchanged.
        if (x0_mid < 0)
            return;

        // The loop ends only once a point within 0.005 degrees has been found with curr_angle at
        // or below zero and another with it above zero; each step moves rx_mid by half its
        // distance to the previous position.
        while (true)
        {
            Double curr_angle = (float)Math.Atan2(x0_mid, x0 - rx_mid) * 180d / Math.PI - angle;
            if (curr_angle <= 0)
            {
                if (Math.Abs(curr_angle) <= 0.005f)
                {
                    left = x0_mid;
                    right = rx_mid;
                    if (left_angle >= 0)
                        break;
                }
                float temp0 = rx_mid;
                rx_mid += Math.Abs(x0_temp - rx_mid) / 2;
                x0_temp = temp0;
            }
            else
            {
                if (Math.Abs(curr_angle) <= 0.005f)
                {
                    left_angle = x0_mid;
                    right_angle = rx_mid;
                    if (left >= 0)
                        break;
                }
                float temp1 = rx_mid;
                rx_mid -= Math.Abs(x0_temp - rx_mid) / 2;
                x0_temp = temp1;
            }
            x0_mid = z.Scale(z0, rx_mid);
        }

        // The first line runs through (ry, rx) and (0, x0); the second runs through the two
        // bracketing points. Their intersection gives the new second value b_new and the new first
        // value x_new.
        Double k_old = (x0 - rx) / (0d - ry);
        Double b_old = rx - k_old * ry;
        Double k_new = (right_angle - right) / (left_angle - left);
        Double b_new = (right - k_new * left - b_old) / (k_old - k_new);
        Double x_new = k_old * b_new + b_old;

        x_old[0] = (float)x_new;
        x_old[1] = (float)b_new;
        // The third value is kept as it was before converting back.
        x_old[2] = z0;
        LabPelviliaConverter.LchToLab(x_old, x_old);
        LabPelviliaConverter.NormalizeLab(x_old);
        Array.Copy(x_old, x, x_old.Length);
    }
}
