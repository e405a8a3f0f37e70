[Label]
internal static class CurveInterpolator2
{
    // Initializes the array by filling values where possible, and interpolating ranges via
    // bezier curves. The output is essentially a look-up table. "input" and "output"
    // hold the points the curve passes through, "range" marks the points whose segment is clamped, and
    // "target" is the expected end result. The size of the input/output and range arguments
    // are assumed to be the same.
    public static void BuildCurveTable(ref byte[] target, int size, byte[] input, byte[] output, byte[] range)
    {
        // Points below the first input take the first output value; input must be sorted in
        // ascending order.
        int i = 0;
        // Fills low-end values:
        for (; i < input[0]; i++)
        {
            target[i] = output[0];
        }

        // Fills high-end values:
        i = input[size - 1];
        // Points at or above the last input take the last output value.
        for (; i < 256; i++)
        {
            target[i] = output[size - 1];
        }

        // Curve fits the remaining values:
        i = 0;
        for (; i < size - 1; i++)
        {
            // At the ends the missing neighbour is replaced by the end point itself, so each
            // segment always has four points.
            int p0 = i == 0 ? i : i - 1;
            int p1 = i;
            int p2 = i + 1;
            int p3 = i == size - 2 ? size - 1 : i + 2;

            InterpolateCurveSegment(ref target, input, output, range, ref p0, ref p1, ref p2, ref p3);
        }

        // Fills the initialized array:
        i = 0;
        // Control points are written last so the table passes exactly through them, overwriting
        // any rounding from the curve.
        for (; i < size; i++)
        {
            int index = input[i];
            int color = output[i];
            target[index] = (byte)color;
        }
    }

    // Evaluates the curve at 513 points and quantizes the result into the look-up table;
    // assumes the point at p1 is being evaluated and is able
    // to "see" its neighboring points p0, p2, and p3:
    public static void InterpolateCurveSegment(ref byte[] target, byte[] input, byte[] output, byte[] range, ref int p0, ref int p1, ref int p2, ref int p3)
    {
        int x0, x1;                           // Will hold the input values
        int y0, y1;                           // Output values
        int i = 0;
        double x, y;
        double[,] xvals = new double[4, 4];                   // Constraints Matrix
        double[,] yvals = new double[4, 4];                   // Temp Matrix
        double[,] Cx = new double[4, 4]; // Inverse characteristic matrix
        double[,] Cy = new double[4, 4]; // Results (coefficients) for x, y bezier parametric equations
        // A range flag of 1 repeats the end point in place of the neighbour, so the curve flattens
        // there instead of overshooting.
        if (range[p1] == 1)
        {
            p0 = p1;          // Clamps endpoints to the domain
        }

        if (range[p2] == 1)
        {
            p3 = p2;
        }

        for (; i < 4; i++)
        {
            xvals[i, 2] = 0.0f;
            xvals[i, 3] = 0.0f;
        }

        xvals[0, 0] = input[p0]; // Constrains control points P0 and P1 so
        xvals[1, 0] = input[p1]; // they pass through neighboring input values
        xvals[2, 0] = input[p2];
        xvals[3, 0] = input[p3];
        xvals[0, 1] = output[p0]; // Maps neighboring output values to P0 and P1
        xvals[1, 1] = output[p1]; // for curve fitting
        xvals[2, 1] = output[p2];
        xvals[3, 1] = output[p3];

        // Derivative of dx for x(t) and y(t)
        double diff = 1.0f / 512.0f;             // Note: 'diff' passes through the entire range (0 - 1)
        double diff2 = diff * diff;
        double diff3 = diff * diff * diff;

        // These rows are the forward-difference form for step 1/512: the value, and then the
        // first, second and third differences.
        Cx[0, 0] = 0.0f;      // Cx represents the inverse characteristic matrix
        Cx[0, 1] = 0.0f;
        Cx[0, 2] = 0.0f;
        Cx[0, 3] = 1.0f;
        Cx[1, 0] = diff3;
        Cx[1, 1] = diff2;
        Cx[1, 2] = diff;
        Cx[1, 3] = 0.0f;
        Cx[2, 0] = 6.0f * diff3;
        Cx[2, 1] = 2.0f * diff2;
        Cx[2, 2] = 0.0f;
        Cx[2, 3] = 0.0f;
        Cx[3, 0] = 6.0f * diff3;
        Cx[3, 1] = 0.0f;
        Cx[3, 2] = 0.0f;
        Cx[3, 3] = 0.0f;

        // Multiply the basis matrix with the constraints matrix, xvals
        MultiplyMatrices(DropShadowEffect.BicubicCoefficients, xvals, ref Cy);    // Yields product matrix Cy
        MultiplyMatrices(Cx, Cy, ref yvals);       // Multiplies to produce forward difference matrix that will generate output points

        x = yvals[0, 0];
        var x1d = yvals[1, 0];
        var x2d = yvals[2, 0];
        var x3 = yvals[3, 0];
        y = yvals[0, 1];
        var y1d = yvals[1, 1];
        var y2d = yvals[2, 1];
        var y3d = yvals[3, 1];

        // Samples are clamped to 0..255, so the curve can never index outside the 256-entry table.
        x0 = (int)PsdStrings.Clamp(x, 0.0, 255.0);
        y0 = (int)PsdStrings.Clamp(y, 0.0, 255.0);
        target[x0] = (byte)y0;

        for (i = 0; i < 512; i++)  // 512 is a hard-coded sample size: too high, and you run the risk of over-fitting the curve; too low, and you lose granularity and begin to introduce rounding errors
        {
            // Each step adds the differences in turn, giving 513 samples from 512 steps with no
            // per-sample polynomial evaluation.
            x += x1d;
            x1d += x2d;
            x2d += x3;
            y += y1d;
            y1d += y2d;
            y2d += y3d;

            // Adding 0.5 and truncating rounds the non-negative values to the nearest integer.
            x1 = (int)(x + 0.5f);
            x1 = (int)PsdStrings.Clamp(x1, 0.0, 255.0);
            y1 = (int)(y + 0.5f);
            y1 = (int)PsdStrings.Clamp(y1, 0.0, 255.0);
            if (x0 != x1 || y0 != y1)               // Writes only when the sampled pair changes
            {
                target[x1] = (byte)y1;                   // Maps the input value at x1 to the output value at y1
            }

            x0 = x1;
            y0 = y1;
        }
    }

    //Multiplies the 4 x 4 matrices into a 4 x 4 target matrix:
    public static void MultiplyMatrices(double[,] A, double[,] B, ref double[,] target)
    {
        // a x b with b x c is axc
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                // The standard row-by-column product, with fixed 4×4 size; target must not be A or
                // B.
                target[i, j] = (A[i, 0] * B[0, j]) + (A[i, 1] * B[1, j]) + (A[i, 2] * B[2, j]) + (A[i, 3] * B[3, j]);
            }
        }
    }
}
