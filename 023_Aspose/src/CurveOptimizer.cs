/*
 * Insets or outsets each contour of a glyph-like outline in place, working in 16.16 fixed point on
 * the x and y arrays read from n and B. Optimize first asks GetOrientation for the winding sign,
 * which comes from a shoelace sum over coordinates shrunk using the GetBounds box. It then walks
 * each contour corner by corner, turning each edge into a unit vector with NormalizeVector. It
 * moves every point by iDetails plus a bisector offset, which is capped by the shorter adjacent
 * edge.
 */
using System;

/// <summary>
/// Moves the points of an outline along the bisectors of their adjacent edges.
/// </summary>
sealed partial class CurveOptimizer
{
	/// <summary>
	/// Shifts every point of each contour of the outline by the given strength,
	/// according to the orientation of the outline.
	/// </summary>
	/// <param name="pMatrix">The outline whose points are shifted.</param>
	/// <param name="iDetails">The strength of the shift, in 16.16 fixed point.</param>
	public static void Optimize(oY pMatrix, int iDetails)
	{
		int r; // contour iterator
		int last, current, next, firstFixed;
		int prevLength, length, firstLength;
		int start;
		int dot, det, minLength;
		Point2 inVector, outVector, firstVector, shift;
		ajc orientation;

		// An indeterminate result from GetOrientation leaves the outline untouched; that covers a
		// flat bounding box, coordinates beyond ±2^24, or a zero area.
		orientation = GetOrientation(pMatrix);
		if (orientation == ajc.ajc_19)
			return;

		double[] xs = pMatrix.n;
		double[] ys = pMatrix.B;

		start = 0;
		// Contours occupy consecutive index ranges; ghi[r] is the last index of contour r, and
		// start carries the index after the previous contour.
		for (r = 0; r < pMatrix.ghh; r++)
		{
			prevLength = 0;
			firstLength = 0;
			last = pMatrix.ghi[r];

			firstVector.X = firstVector.Y = 0;
			inVector.X = inVector.Y = 0;

			// Starting current at the contour's last point makes the first edge run from last back
			// to start, so the contour is treated as closed.
			current = last;
			firstFixed = -1;
			// firstFixed marks the first corner actually shifted; the loop stops once current
			// wraps back to it, and that final edge reuses the cached firstVector and firstLength.
			for (next = start; next != current && current != firstFixed; next = next < last ? next + 1 : start)
			{
				if (next != firstFixed)
				{
					outVector.X = (int)(xs[next] - xs[current]);
					outVector.Y = (int)(ys[next] - ys[current]);
					length = (int)NormalizeVector(ref outVector);
					// A zero-length edge between duplicate points is skipped without moving
					// current, so the duplicates are later shifted together by the while loop
					// below.
					if (length == 0)
						continue;
				}
				else
				{
					outVector = firstVector;
					length = firstLength;
				}

				if (prevLength != 0)
				{
					if (firstFixed < 0)
					{
						firstFixed = current;
						firstVector = inVector;
						firstLength = prevLength;
					}

					dot = MultiplyFixed(inVector.X, outVector.X) + MultiplyFixed(inVector.Y, outVector.Y);
					// dot is the cosine of the turn between unit edges; below about -0.94 the
					// edges almost reverse, so the corner gets no bisector offset.
					if (dot > -0xF000)
					{
						dot += 0x10000;

						// The sum of the two unit vectors, rotated a quarter turn, gives the
						// bisector direction; the sign flip depends on the orientation, so both
						// windings move toward the same side.
						shift.X = inVector.Y + outVector.Y;
						shift.Y = inVector.X + outVector.X;
						if (orientation == ajc.ajc_17)
							shift.X = -shift.X;
						else
							shift.Y = -shift.Y;

						det = MultiplyFixed(outVector.X, inVector.Y) - MultiplyFixed(outVector.Y, inVector.X);
						if (orientation == ajc.ajc_17)
							det = -det;

						minLength = Math.Min(prevLength, length);
						// Dividing by dot keeps the offset near iDetails, unless that would exceed
						// what the shorter edge allows. For example, with perpendicular edges, dot
						// becomes 0x10000 and det becomes 0x10000 after the sign fix; with
						// iDetails 0x8000 and long edges, each component becomes ±0x8000.
						if (MultiplyFixed(iDetails, det) <= MultiplyFixed(minLength, dot))
						{
							shift.X = MultiplyDivide(shift.X, iDetails, dot);
						}
						else
						{
							shift.X = MultiplyDivide(shift.X, minLength, det);
						}
						if (MultiplyFixed(iDetails, det) <= MultiplyFixed(minLength, dot))
						{
							shift.Y = MultiplyDivide(shift.Y, iDetails, dot);
						}
						else
						{
							shift.Y = MultiplyDivide(shift.Y, minLength, det);
						}
					}
					else
					{
						shift.X = shift.Y = 0;
					}

					while (current != next)
					{
						// Every point from current up to next also gains iDetails on both axes, on
						// top of the bisector offset.
						xs[current] += iDetails + shift.X;
						ys[current] += iDetails + shift.Y;
						current = current < last ? current + 1 : start;
					}
				}
				else
				{
					current = next;
				}

				inVector = outVector;
				prevLength = length;
			}
			start = last + 1;
		}
	}

	private struct Point2
	{
		public int X;

		public int Y;
	}

	/// <summary>
	/// Scales the vector to unit length in 16.16 fixed point and returns its original length.
	/// </summary>
	private static uint NormalizeVector(ref Point2 d)
	{
		uint absX, absY, m;
		int power;
		int signX = 1;
		int signY = 1;
		int correction;
		int x = d.X;
		int y = d.Y;
		uint nx, ny;
		int step;

		absX = (uint)x;
		absY = (uint)y;

		ApplySign(x, ref absX, ref signX);
		ApplySign(y, ref absY, ref signY);

		// For example, (5,0) returns 5 from the absY check and sets X to 0x10000 without
		// iterating.
		if (absX == 0)
		{
			if (absY > 0)
				d.Y = signY * 0x10000;

			return absY;
		}

		if (absY == 0)
		{
			if (absX > 0)
				d.X = signX * 0x10000;

			return absX;
		}

		// Approximates the length as the larger component plus half the smaller, then picks a
		// shift that brings it near 16 bits.
		m = (absX > absY ? absX + (absY >> 1) : absY + (absX >> 1));
		power = 31 - BitLength(m);
		power -= 15 + System.Convert.ToInt32(m >= (uint)(0xAAAAAAAAu >> power));

		if (power > 0)
		{
			absX <<= power;
			absY <<= power;
			m = absX > absY ? absX + (absY >> 1) : absY + (absX >> 1);
		}
		else
		{
			absX >>= -power;
			absY >>= -power;
			m >>= -power;
		}

		correction = 0x10000 - (int)m;
		x = (int)absX;
		y = (int)absY;

		// Iteratively refines correction until step stops being positive, leaving nx and ny as
		// unit components.
		do
		{
			nx = (uint)(x + ((x * correction) >> 16));
			ny = (uint)(y + ((y * correction) >> 16));
			step = -(int)(nx * nx + ny * ny) / 512;
			step = step * ((0x10000 + correction) >> 8) / 0x10000;

			correction += step;
		}
		while (step > 0);

		d.X = (int)(signX < 0 ? (uint)(-(int)nx) : nx);
		d.Y = (int)(signY < 0 ? (uint)(-(int)ny) : ny);
		m = (uint)(0x10000 + ((int)(nx * absX + ny * absY)) / 0x10000);

		// Undoes the earlier scaling, rounding on the right shift, so the returned length is in
		// input units.
		if (power > 0)
			m = (uint)(((long)m + (1 << (power - 1))) >> power);
		else
			m <<= -power;

		return m;
	}

	private static void ApplySign(int d, ref uint ghostC, ref int frC)
	{
		if (d < 0)
		{
			ghostC = 0 - ghostC;
			frC = -frC;
		}
	}

	private static int BitLength(uint d)
	{
		int returnValue = 0;
		while (d > 0)
		{
			d >>= 1;
			returnValue++;
		}
		return returnValue;
	}

	/// <summary>
	/// This is (X * Y) / 65536.
	/// </summary>
	private static int MultiplyFixed(int X, int Y)
	{
		// The long product avoids int overflow; the division truncates toward zero.
		return (int)(((long)X * Y) / 65536L);
	}

	/// <summary>
	/// This is (X * Y) / Z.
	/// </summary>
	private static int MultiplyDivide(int X, int Y, int Z)
	{
		// A zero divisor saturates to Int32 max or min, chosen by the sign of X*Y.
		if (Z == 0)
		{
			if (X * Y < 0)
				return Int32.MinValue;

			return Int32.MaxValue;
		}

		return (int)(((long)X * Y) / Z);
	}

	/// <summary>
	/// Determines the orientation of the outline from the sign of its signed area.
	/// </summary>
	/// <param name="pMatrix">The outline to examine.</param>
	/// <returns>The orientation of the outline.</returns>
	private static ajc GetOrientation(oY pMatrix)
	{
		int k;
		int area = 0;

		if (pMatrix.t <= 0)
			return ajc.ajc_17;

		ColorMap2 bb = GetBounds(pMatrix);
		if (bb.d == bb.c || bb.v == bb.t)
			return ajc.ajc_19;

		if (bb.d < -16777216 || bb.v < -16777216 || bb.c > 16777216 || bb.t > 16777216)
			return ajc.ajc_19;

		// Shifts coordinates down to about 14 bits so each area product fits in an int.
		int p0ShiftX = BitLength((uint)((int)Math.Abs(bb.c) | (int)Math.Abs(bb.d))) - 14;
		p0ShiftX = Math.Max(p0ShiftX, 0);

		int p0ShiftY = BitLength((uint)(bb.t - bb.v)) - 14;
		p0ShiftY = Math.Max(p0ShiftY, 0);

		int first = 0;

		int i; // iterator
		double[] xs = pMatrix.n;
		double[] ys = pMatrix.B;

		for (i = 0; i < pMatrix.ghh; i++)
		{
			k = pMatrix.ghi[i];

			Point2 dP0; // last point
			dP0.X = (int)xs[k] >> p0ShiftX;
			dP0.Y = (int)ys[k] >> p0ShiftY;

			for (int r = first; r <= k; r++)
			{
				Point2 dP1; // current point
				dP1.X = (int)xs[r] >> p0ShiftX;
				dP1.Y = (int)ys[r] >> p0ShiftY;

				// Sums (y1-y0)(x1+x0) around each closed contour; its sign gives the winding.
				area = Add(area, Multiply(dP1.Y - dP0.Y, dP1.X + dP0.X));
				dP0 = dP1;
			}

			// next contour
			first = k + 1;
		}

		if (area > 0)
			return ajc.ajc_18;

		if (area < 0)
			return ajc.ajc_17;

		// Indeterminate
		return ajc.ajc_19;
	}

	/// <summary>
	/// Sum.
	/// </summary>
	private static int Add(int d, int v)
	{
		return d + v;
	}

	/// <summary>
	/// Product.
	/// </summary>
	private static int Multiply(int d, int v)
	{
		return d * v;
	}

	private static ColorMap2 GetBounds(oY d)
	{
		ColorMap2 returnValue = new ColorMap2();

		int i;
		double minX, minY, maxX, maxY;

		if (d.t == 0)
		{
			minX = 0;
			minY = 0;
			maxX = 0;
			maxY = 0;
		}
		else
		{
			double tmpX; // temp X value
			double tmpY; // temp Y value
			double[] xs, ys;
			xs = d.n;
			ys = d.B;

			minX = maxX = xs[0];
			minY = maxY = ys[0];

			for (i = 1; i < d.t; i++)
			{
				tmpX = xs[i];
				if (tmpX < minX)
					minX = tmpX;
				if (tmpX > maxX)
					maxX = tmpX;

				tmpY = ys[i];
				if (tmpY < minY)
					minY = tmpY;
				if (tmpY > maxY)
					maxY = tmpY;
			}
		}

		returnValue.d = minX;
		returnValue.c = maxX;
		returnValue.v = minY;
		returnValue.t = maxY;

		return returnValue;
	}
}
