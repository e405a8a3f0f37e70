/// <summary>
/// Builds a 256-entry lookup table from curve points by cubic interpolation.
/// </summary>
[StringValue]
internal static class CurveInterpolator3
{
	/// <summary>
	/// Fills all 256 entries. Entries below the first input take the first output, entries from the
	/// last input up take the last output, each adjacent pair is joined by InterpolateCurve, and
	/// the control points are written last so curve rounding cannot move them.
	/// </summary>
	public static void FillCurveTable(ref byte[] table, int pointCount, byte[] inputs, byte[] outputs, byte[] cornerFlags)
	{
		for (int i = 0; i < inputs[0]; i++)
		{
			table[i] = outputs[0];
		}

		for (int i = inputs[pointCount - 1]; i < 256; i++)
		{
			table[i] = outputs[pointCount - 1];
		}

		for (int i = 0; i < pointCount - 1; i++)
		{
			int previous = i == 0 ? i : i - 1;
			int start = i;
			int end = i + 1;
			int next = i == pointCount - 2 ? pointCount - 1 : i + 2;
			InterpolateCurve(ref table, inputs, outputs, cornerFlags, ref previous, ref start, ref end, ref next);
		}

		for (int i = 0; i < pointCount; i++)
		{
			table[inputs[i]] = outputs[i];
		}
	}

	public static void InterpolateCurve(ref byte[] table, byte[] inputs, byte[] outputs, byte[] cornerFlags, ref int previous, ref int start, ref int end, ref int next)
	{
		var geometry = new double[4, 4];
		var coefficients = new double[4, 4];
		var stepMatrix = new double[4, 4];
		var differences = new double[4, 4];

		// A corner flag of 1 replaces the neighbour with the segment's own endpoint. This changes
		// the caller's per-segment locals through ref.
		if (cornerFlags[start] == 1)
		{
			previous = start;
		}
		if (cornerFlags[end] == 1)
		{
			next = end;
		}

		for (int row = 0; row < 4; row++)
		{
			geometry[row, 2] = 0d;
			geometry[row, 3] = 0d;
		}

		geometry[0, 0] = inputs[previous];
		geometry[1, 0] = inputs[start];
		geometry[2, 0] = inputs[end];
		geometry[3, 0] = inputs[next];
		geometry[0, 1] = outputs[previous];
		geometry[1, 1] = outputs[start];
		geometry[2, 1] = outputs[end];
		geometry[3, 1] = outputs[next];

		// The step is 1/512, so the 512 iterations below carry the parameter from 0 to 1 over the
		// segment.
		double step = 0.001953125;
		double stepSquared = step * step;
		double stepCubed = step * step * step;

		// Turns coefficients, cubic term first and constant last, into the starting value and the
		// first, second and third forward differences. Row 0 picks the constant term.
		stepMatrix[0, 0] = 0d;
		stepMatrix[0, 1] = 0d;
		stepMatrix[0, 2] = 0d;
		stepMatrix[0, 3] = 1d;
		stepMatrix[1, 0] = stepCubed;
		stepMatrix[1, 1] = stepSquared;
		stepMatrix[1, 2] = step;
		stepMatrix[1, 3] = 0d;
		stepMatrix[2, 0] = 6d * stepCubed;
		stepMatrix[2, 1] = 2d * stepSquared;
		stepMatrix[2, 2] = 0d;
		stepMatrix[2, 3] = 0d;
		stepMatrix[3, 0] = 6d * stepCubed;
		stepMatrix[3, 1] = 0d;
		stepMatrix[3, 2] = 0d;
		stepMatrix[3, 3] = 0d;

		MultiplyMatrices(DropShadowEffect.KernelTable, geometry, ref coefficients);
		MultiplyMatrices(stepMatrix, coefficients, ref differences);

		double x = differences[0, 0];
		double dx = differences[1, 0];
		double ddx = differences[2, 0];
		double dddx = differences[3, 0];
		double y = differences[0, 1];
		double dy = differences[1, 1];
		double ddy = differences[2, 1];
		double dddy = differences[3, 1];

		int lastX = (int)PsdStreamHelper.ClampValue(x, 0d, 255d);
		int lastY = (int)PsdStreamHelper.ClampValue(y, 0d, 255d);
		table[lastX] = (byte)lastY;

		// Forward differencing updates each value before its difference changes, so only additions
		// are needed. A table entry is written only when the rounded point moves.
		for (int i = 0; i < 512; i++)
		{
			x += dx;
			dx += ddx;
			ddx += dddx;
			y += dy;
			dy += ddy;
			ddy += dddy;

			int currentX = (int)(x + 0.5);
			currentX = (int)PsdStreamHelper.ClampValue(currentX, 0d, 255d);
			int currentY = (int)(y + 0.5);
			currentY = (int)PsdStreamHelper.ClampValue(currentY, 0d, 255d);

			if (lastX != currentX || lastY != currentY)
			{
				table[currentX] = (byte)currentY;
			}

			lastX = currentX;
			lastY = currentY;
		}
	}

	/// <summary>
	/// result must be a separate array from both inputs, because entries are overwritten while
	/// later products still read them.
	/// </summary>
	public static void MultiplyMatrices(double[,] left, double[,] right, ref double[,] result)
	{
		for (int row = 0; row < 4; row++)
		{
			for (int col = 0; col < 4; col++)
			{
				result[row, col] = left[row, 0] * right[0, col]
					+ left[row, 1] * right[1, col]
					+ left[row, 2] * right[2, col]
					+ left[row, 3] * right[3, col];
			}
		}
	}
}
