/// <summary>
/// Builds a lookup table by linear interpolation between the given points.
/// </summary>
internal sealed class LinearInterpolator : LookupTableBase
{
    public LinearInterpolator(ArrayShape points, int lut_size, int coef)
        : base(points, lut_size, coef)
    {
        // The step is measured in point indices per table slot. For example, 3 points and 5 slots
        // give (3-1)/(5-1) = 0.5, so the slots sample indices 0, 0.5, 1, 1.5 and 2.
        double inc = ((double)points.Count - 1) / (lut_size - 1);

        int i;
        for (i = 0; i < lut_size; i++)
        {
            double f_val = ((double)i) * inc;
            double fa_val = System.Math.Floor(f_val);
            int ia_val = (int)(fa_val);
            int ic_val = (int)(System.Math.Ceiling(f_val));
            double res;
            // A whole-number position reads its point directly, so the last slot never reads past
            // the final point.
            if (ia_val == ic_val)
                res = ArrayShape.ToDouble(points.GetItem(ia_val));
            else
            {
                double valuea = ArrayShape.ToDouble(points.GetItem(ia_val));
                double valuec = ArrayShape.ToDouble(points.GetItem(ic_val));
                // For example, points 10 and 20 at position 0.5 give 10 + 10 × 0.5 = 15.
                res = valuea + (valuec - valuea) * (f_val - fa_val);
            }

            // Scales by coef and rounds half up; for example, 15 with coef 100 gives floor(1500.5)
            // = 1500.
            Table[i] = (short)(System.Math.Floor(res * coef + 0.5));
        }
    }
}
