/*
 * Emboldens an outline in place. Refine first finds the winding from a signed area sum and leaves
 * the points untouched when it is None. Otherwise it walks each closed contour edge by edge, turns
 * edges into 16.16 unit vectors, and moves every vertex outward along the bisector of its
 * neighbouring edges. The shift is capped by the shorter of those edges.
 */
using System;

internal sealed partial class OutlineEmbolden
{
	/// <summary>
	/// After NormalizeLength the components are 16.16 fixed point, where 65536 stands for 1.0.
	/// </summary>
	private struct FixedVector
	{
		public int X;

		public int Y;
	}

	public static void Refine(CurvePoints points, int strength)
	{
		Winding winding = GetOrientation(points);
		if (winding == Winding.None)
		{
			return;
		}
		double[] xs = points.xValues;
		double[] ys = points.yValues;
		// Contours are consecutive runs ending at contourEnds entries, which must be ascending
		// inclusive indices.
		int first = 0;
		int contour = 0;
		while (contour < points.pointCount)
		{
			int inLength = 0;
			int anchorLength = 0;
			int last = points.contourEnds[contour];
			FixedVector initial = default(FixedVector);
			initial.Y = 0;
			initial.X = 0;
			FixedVector inVector = initial;
			FixedVector anchor = initial;
			// Starting current at last makes the first edge the closing edge last→first;
			// anchorIndex -1 means no anchor yet.
			int current = last;
			int anchorIndex = -1;
			// next wraps from last back to first, and the walk ends once current returns to the
			// anchor, so each point moves once.
			for (int next = first; next != current && current != anchorIndex; next = ((next < last) ? (next + 1) : first))
			{
				FixedVector outVector = default(FixedVector);
				int outLength;
				if (next != anchorIndex)
				{
					outVector.X = (int)(xs[next] - xs[current]);
					outVector.Y = (int)(ys[next] - ys[current]);
					outLength = (int)NormalizeLength(ref outVector);
					// Zero-length edges are skipped without moving current, so duplicate points
					// are shifted later together with their run.
					if (outLength == 0)
					{
						continue;
					}
				}
				else
				{
					// Reaching the anchor again reuses its stored incoming direction instead of
					// recomputing that edge.
					outVector = anchor;
					outLength = anchorLength;
				}
				if (inLength != 0)
				{
					// The first vertex with both edges known becomes the anchor that ends the
					// walk.
					if (anchorIndex < 0)
					{
						anchorIndex = current;
						anchor = inVector;
						anchorLength = inLength;
					}
					int dot = MultiplyFixed(inVector.X, outVector.X) + MultiplyFixed(inVector.Y, outVector.Y);
					FixedVector shift = default(FixedVector);
					// Edges pointing nearly opposite, with dot at or below -61440 on the 65536
					// scale, get no shift.
					if (dot > -61440)
					{
						dot += 65536;
						// The swapped sum of both unit vectors, with one axis negated by winding,
						// points outward along the bisector.
						shift.X = inVector.Y + outVector.Y;
						shift.Y = inVector.X + outVector.X;
						if (winding == Winding.Clockwise)
						{
							shift.X = -shift.X;
						}
						else
						{
							shift.Y = -shift.Y;
						}
						int cross = MultiplyFixed(outVector.X, inVector.Y) - MultiplyFixed(outVector.Y, inVector.X);
						if (winding == Winding.Clockwise)
						{
							cross = -cross;
						}
						int shortest = Math.Min(inLength, outLength);
						// The shift is strength/(1+cos), capped at shortest/sin. Example,
						// counter-clockwise with in=(65536,0), out=(0,65536): dot becomes 65536,
						// cross is -65536, and the cap is not taken, so shift is (strength,
						// -strength).
						shift.X = ((MultiplyFixed(strength, cross) > MultiplyFixed(shortest, dot)) ? MultiplyDivide(shift.X, shortest, cross) : MultiplyDivide(shift.X, strength, dot));
						shift.Y = ((MultiplyFixed(strength, cross) > MultiplyFixed(shortest, dot)) ? MultiplyDivide(shift.Y, shortest, cross) : MultiplyDivide(shift.Y, strength, dot));
					}
					else
					{
						shift.X = 0;
						shift.Y = 0;
					}
					// Every point from current up to next, including skipped duplicates, receives
					// the same offset.
					while (current != next)
					{
						xs[current] += strength + shift.X;
						ys[current] += strength + shift.Y;
						current = ((current < last) ? (current + 1) : first);
					}
				}
				else
				{
					current = next;
				}
				inVector = outVector;
				inLength = outLength;
			}
			first = last + 1;
			contour++;
		}
	}

	/// <summary>
	/// Turns the vector into a 16.16 unit vector and returns its length in input units. An
	/// axis-aligned vector such as (0,-5) becomes (0,-65536) and returns 5. A zero vector is left
	/// unchanged and returns 0.
	/// </summary>
	private static uint NormalizeLength(ref FixedVector vector)
	{
		int x = vector.X;
		int y = vector.Y;
		int signX = 1;
		int signY = 1;
		uint absX = (uint)x;
		uint absY = (uint)y;
		ApplySign(x, ref absX, ref signX);
		ApplySign(y, ref absY, ref signY);
		if (absX == 0)
		{
			if (absY > 0)
			{
				vector.Y = signY * 65536;
			}
			return absY;
		}
		if (absY == 0)
		{
			if (absX > 0)
			{
				vector.X = signX * 65536;
			}
			return absX;
		}
		// The length is approximated as the larger magnitude plus half the smaller.
		uint length = ((absX > absY) ? (absX + (absY >> 1)) : (absY + (absX >> 1)));
		int shift = 31 - BitLength(length);
		// The shift brings the approximate length to about 2^16 before refinement.
		shift -= 15 + Convert.ToInt32(length >= (0xAAAAAAAAu >> shift));
		if (shift > 0)
		{
			absX <<= shift;
			absY <<= shift;
			length = ((absX > absY) ? (absX + (absY >> 1)) : (absY + (absX >> 1)));
		}
		else
		{
			absX >>= -shift;
			absY >>= -shift;
			length >>= -shift;
		}
		int correction = 65536 - (int)length;
		int scaledX = (int)absX;
		int scaledY = (int)absY;
		uint resultX;
		uint resultY;
		int step;
		// The correction factor is refined until a step is no longer positive.
		do
		{
			resultX = (uint)(scaledX + (scaledX * correction >> 16));
			resultY = (uint)(scaledY + (scaledY * correction >> 16));
			step = -(int)(resultX * resultX + resultY * resultY) / 512;
			step = step * (65536 + correction >> 8) / 65536;
			correction += step;
		}
		while (step > 0);
		vector.X = (int)((signX < 0) ? ((uint)(-(int)resultX)) : resultX);
		vector.Y = (int)((signY < 0) ? ((uint)(-(int)resultY)) : resultY);
		length = (uint)(65536 + (int)(resultX * absX + resultY * absY) / 65536);
		// The scaling is undone, rounding by half a unit when the values were scaled up.
		if (shift > 0)
		{
			long half = 1L << shift - 1;
			length = (uint)((length + half) >> shift);
		}
		else
		{
			length <<= -shift;
		}
		return length;
	}

	/// <summary>
	/// Negative input yields its two's-complement magnitude and flips sign.
	/// </summary>
	private static void ApplySign(int value, ref uint magnitude, ref int sign)
	{
		if (value < 0)
		{
			magnitude = 0u - magnitude;
			sign = -sign;
		}
	}

	/// <summary>
	/// Counts bits needed, so 0 gives 0 and 5 gives 3.
	/// </summary>
	private static int BitLength(uint value)
	{
		int count = 0;
		while (value > 0)
		{
			value >>= 1;
			count++;
		}
		return count;
	}

	/// <summary>
	/// Forms the 16.16 product through a 64-bit intermediate, truncating toward zero.
	/// </summary>
	private static int MultiplyFixed(int a, int b)
	{
		int product = (int)((long)a * b / 65536);
		return product;
	}

	private static int MultiplyDivide(int a, int b, int c)
	{
		int result;
		// A zero divisor saturates to int.MaxValue or int.MinValue by the sign of a·b.
		if (c == 0)
		{
			result = ((a * b >= 0) ? int.MaxValue : int.MinValue);
		}
		else
		{
			long numerator = a;
			result = (int)(numerator * b / c);
		}
		return result;
	}

	/// <summary>
	/// No segments gives Clockwise. Flat bounds, or bounds beyond ±2^24, give None.
	/// </summary>
	private static Winding GetOrientation(CurvePoints points)
	{
		if (points.segmentCount <= 0)
		{
			return Winding.Clockwise;
		}
		Vector42 bounds = GetBounds(points);
		if (bounds.X == bounds.Z || bounds.Y == bounds.W)
		{
			return Winding.None;
		}
		if (bounds.X < -1.6777216E+07 || bounds.Y < -1.6777216E+07 || bounds.Z > 1.6777216E+07 || bounds.W > 1.6777216E+07)
		{
			return Winding.None;
		}
		// The shifts cut coordinates to about 14 bits so the int area sum stays in range. For
		// example, X bounds -100..40000 need 16 bits, so the shift is 2.
		int xShift = BitLength((uint)((int)Math.Abs(bounds.Z) | (int)Math.Abs(bounds.X))) - 14;
		xShift = Math.Max(xShift, 0);
		int yShift = BitLength((uint)(bounds.W - bounds.Y)) - 14;
		yShift = Math.Max(yShift, 0);
		double[] xs = points.xValues;
		double[] ys = points.yValues;
		int area = 0;
		int first = 0;
		int contour = 0;
		while (contour < points.pointCount)
		{
			int last = points.contourEnds[contour];
			FixedVector previous = default(FixedVector);
			previous.X = (int)xs[last] >> xShift;
			previous.Y = (int)ys[last] >> yShift;
			for (int i = first; i <= last; i++)
			{
				FixedVector current = default(FixedVector);
				current.X = (int)xs[i] >> xShift;
				current.Y = (int)ys[i] >> yShift;
				// A shoelace-style sum of Δy·(x+xprev) is taken, and a positive total means
				// CounterClockwise.
				area = Add(area, Multiply(current.Y - previous.Y, current.X + previous.X));
				previous = current;
			}
			first = last + 1;
			contour++;
		}
		if (area > 0)
		{
			return Winding.CounterClockwise;
		}
		if (area < 0)
		{
			return Winding.Clockwise;
		}
		return Winding.None;
	}

	private static int Add(int a, int b)
	{
		return a + b;
	}

	private static int Multiply(int a, int b)
	{
		return a * b;
	}

	/// <summary>
	/// Takes min and max over the first segmentCount entries; an empty set gives all zeros. The
	/// result stores min X in X, min Y in Y, max X in Z and max Y in W.
	/// </summary>
	private static Vector42 GetBounds(CurvePoints points)
	{
		Vector42 result = new Vector42();
		double minX;
		double minY;
		double maxX;
		double maxY;
		if (points.segmentCount == 0)
		{
			minX = 0.0;
			minY = 0.0;
			maxX = 0.0;
			maxY = 0.0;
		}
		else
		{
			double[] xs = points.xValues;
			double[] ys = points.yValues;
			maxX = (minX = xs[0]);
			minY = (maxY = ys[0]);
			for (int i = 1; i < points.segmentCount; i++)
			{
				double x = xs[i];
				if (x < minX)
				{
					minX = x;
				}
				if (x > maxX)
				{
					maxX = x;
				}
				double y = ys[i];
				if (y < minY)
				{
					minY = y;
				}
				if (y > maxY)
				{
					maxY = y;
				}
			}
		}
		result.X = minX;
		result.Z = maxX;
		result.Y = minY;
		result.W = maxY;
		return result;
	}
}
