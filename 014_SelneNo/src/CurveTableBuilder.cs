/// <summary>
/// Builds a 256-entry byte lookup table from a set of control points, mapping each input level from
/// 0 to 255 to an output level. BuildLookupTable fills the flat ranges outside the first and last
/// input, then has RasterizeCubicSegment draw a cubic between each neighbouring pair of points, and
/// finally writes the control points themselves. Each segment is evaluated by forward differencing,
/// and MultiplyMatrices4 turns the four surrounding points into stepping coefficients.
/// </summary>
[Tag]
internal static class CurveTableBuilder {
    /// <summary>
    /// Preconditions: table holds at least 256 entries, count is at least 1 and fits inputs,
    /// outputs and anchors, and inputs rise in order, since the fills and segments run left to
    /// right; a count of 0 throws at inputs[count - 1].
    /// </summary>
    public static void BuildLookupTable(ref byte[] table, int count, byte[] inputs, byte[] outputs, byte[] anchors) {
        int index = 0;
        for (; index < inputs[0]; index++) {
            table[index] = outputs[0];
        }
        index = inputs[count - 1];
        for (; index < 256; index++) {
            table[index] = outputs[(count - 1)];
        }
        index = 0;
        int input;
        int output;
        // Each segment from point index to index+1 takes its outer neighbours from index-1 and
        // index+2, clamped at the ends; with count 3, segment 0 uses points 0,0,1,2 and segment 1
        // uses 0,1,2,2, and with count 1 no segment is drawn.
        for (; index < count - 1; index++) {
            int previous = ((index == 0) ? index : (index - 1));
            int start = index;
            int end = index + 1;
            int next = ((index == count - 2) ? (count - 1) : (index + 2));
            RasterizeCubicSegment(ref table, inputs, outputs, anchors, ref previous, ref start, ref end, ref next);
        }
        // The control points are written last so rounding in the drawn curves cannot move them off
        // their exact outputs.
        index = 0;
        for (; index < count; ++index) {
            input = inputs[index];
            output = outputs[index];
            table[input] = (byte)(output);
        }
    }
    public static void RasterizeCubicSegment(ref byte[] table, byte[] inputs, byte[] outputs, byte[] anchors, ref int previous, ref int start, ref int end, ref int next) {
        double[,] geometry = new double[4, 4];
        double[,] basis = new double[4, 4];
        double[,] differences = new double[4, 4];
        double[,] coefficients = new double[4, 4];
        // An anchor flag of 1 swaps the outer neighbour for the segment's own end point; the ref
        // changes reach only the caller's per-iteration locals.
        if (anchors[start] == 1) {
            previous = start;
        }
        if (anchors[end] == 1) {
            next = end;
        }
        // Only columns 0 (x) and 1 (y) carry data, so the zeroed columns 2 and 3 give zero
        // results.
        for (int row = 0; row < 4; row++) {
            geometry[row, 2] = 0.0;
            geometry[row, 3] = 0.0;
        }
        geometry[0, 0] = inputs[previous];
        geometry[1, 0] = inputs[start];
        geometry[2, 0] = inputs[end];
        geometry[3, 0] = inputs[next];
        geometry[0, 1] = outputs[previous];
        geometry[1, 1] = outputs[start];
        geometry[2, 1] = outputs[end];
        geometry[3, 1] = outputs[next];
        // The step is 1/512, matching the 512 iterations below, so the curve parameter runs from 0
        // to 1 across the segment.
        double step = 0.001953125;
        double stepSquared = step * step;
        double stepCubed = step * step * step;
        // Reading the rows of basis as cubic, quadratic, linear and constant coefficients, this
        // matrix yields the start value and its first, second and third differences for one step.
        differences[0, 0] = 0.0;
        differences[0, 1] = 0.0;
        differences[0, 2] = 0.0;
        differences[0, 3] = 1.0;
        differences[1, 0] = stepCubed;
        differences[1, 1] = stepSquared;
        differences[1, 2] = step;
        differences[1, 3] = 0.0;
        differences[2, 0] = 6.0 * stepCubed;
        differences[2, 1] = 2.0 * stepSquared;
        differences[2, 2] = 0.0;
        differences[2, 3] = 0.0;
        differences[3, 0] = 6.0 * stepCubed;
        differences[3, 1] = 0.0;
        differences[3, 2] = 0.0;
        differences[3, 3] = 0.0;
        MultiplyMatrices4(DropShadowEffect2.ShadowWeights, geometry, ref basis);
        MultiplyMatrices4(differences, basis, ref coefficients);
        double x = coefficients[0, 0];
        double dx = coefficients[1, 0];
        double ddx = coefficients[2, 0];
        double dddx = coefficients[3, 0];
        double y = coefficients[0, 1];
        double dy = coefficients[1, 1];
        double ddy = coefficients[2, 1];
        double dddy = coefficients[3, 1];
        // The start point is truncated, while later points are rounded by adding 0.5; all are
        // clamped to 0–255 so indexing stays inside the table.
        int lastX = (int)(PsdIoHelpers.Clamp(x, 0.0, 255.0));
        int lastY = (int)(PsdIoHelpers.Clamp(y, 0.0, 255.0));
        table[lastX] = (byte)(lastY);
        for (int i = 0; i < 512; ++i) {
            x += dx;
            dx += ddx;
            ddx += dddx;
            y += dy;
            dy += ddy;
            ddy += dddy;
            int currentX = (int)(x + 0.5);
            currentX = (int)(PsdIoHelpers.Clamp(currentX, 0.0, 255.0));
            int currentY = (int)(y + 0.5);
            currentY = (int)(PsdIoHelpers.Clamp(currentY, 0.0, 255.0));
            // Several steps can land on the same x, and the last y reached at each x is the one
            // kept.
            if (lastX != currentX || lastY != currentY) {
                table[currentX] = (byte)(currentY);
            }
            lastX = currentX;
            lastY = currentY;
        }
    }
    /// <summary>
    /// Result is written while left and right are still being read, so it must be a separate array
    /// from both.
    /// </summary>
    public static void MultiplyMatrices4(double[,] left, double[,] right, ref double[,] result) {
        for (int row = 0; row < 4; row++) {
            for (int column = 0; column < 4; column++) {
                result[row, column] = left[row, 0] * right[0, column] + left[row, 1] * right[1, column] + left[row, 2] * right[2, column] + left[row, 3] * right[3, column];
            }
        }
    }
}
