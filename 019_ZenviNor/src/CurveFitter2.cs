/*
 * Converts a cubic Bezier into fixed-point forward differences and walks it in ascending y,
 * handing each chord to TryInitialize. FitControlPoints scales the control points, picks a
 * subdivision level, stores the terms and the Mode, Direction, Phase and Flag state, then calls
 * RefineCoefficients. RefineCoefficients saves its progress back into those fields, so a later
 * call resumes the walk, and it relies on FitControlPoints having run first.
 */
using System;

internal sealed class CurveFitter2 : LinkedPoint
{
	/// <summary>
	/// Even-numbered coefficients are x and odd ones are y: 0/1 current point, 2/3 first
	/// differences, 4/5 second, 6/7 third, 8/9 end point.
	/// </summary>
	private int coefficient0;

	private int coefficient1;

	private int coefficient2;

	private int coefficient3;

	private int coefficient4;

	private int coefficient5;

	private int coefficient6;

	private int coefficient7;

	private int coefficient8;

	private int coefficient9;

	public int GetCoefficient0()
	{
		return coefficient0;
	}

	public void SetCoefficient0(int value)
	{
		coefficient0 = value;
	}

	public int GetCoefficient1()
	{
		return coefficient1;
	}

	public void SetCoefficient1(int value)
	{
		coefficient1 = value;
	}

	public int GetCoefficient2()
	{
		return coefficient2;
	}

	public void SetCoefficient2(int value)
	{
		coefficient2 = value;
	}

	public int GetCoefficient3()
	{
		return coefficient3;
	}

	public void SetCoefficient3(int value)
	{
		coefficient3 = value;
	}

	public int GetCoefficient4()
	{
		return coefficient4;
	}

	public void SetCoefficient4(int value)
	{
		coefficient4 = value;
	}

	public int GetCoefficient5()
	{
		return coefficient5;
	}

	public void SetCoefficient5(int value)
	{
		coefficient5 = value;
	}

	public int GetCoefficient6()
	{
		return coefficient6;
	}

	public void SetCoefficient6(int value)
	{
		coefficient6 = value;
	}

	public int GetCoefficient7()
	{
		return coefficient7;
	}

	public void SetCoefficient7(int value)
	{
		coefficient7 = value;
	}

	public int GetCoefficient8()
	{
		return coefficient8;
	}

	public void SetCoefficient8(int value)
	{
		coefficient8 = value;
	}

	public int GetCoefficient9()
	{
		return coefficient9;
	}

	public void SetCoefficient9(int value)
	{
		coefficient9 = value;
	}

	public bool FitControlPoints(Vector22[] input, int base1)
	{
		// Fixed-point scale of 2^(base1+6); for base1 = 2 each coordinate is multiplied by 256.
		float num = 1 << base1 + 6;
		int num2 = (int)(input[0].cdkt * num);
		int num3 = (int)(input[0].cdku * num);
		int num4 = (int)(input[1].cdkt * num);
		int num5 = (int)(input[1].cdku * num);
		int num6 = (int)(input[2].cdkt * num);
		int num7 = (int)(input[2].cdku * num);
		int num8 = (int)(input[3].cdkt * num);
		int num9 = (int)(input[3].cdku * num);
		int num10 = 1;
		// Reverses the control points when the curve runs toward smaller y, so the walk ascends;
		// Mode -1 records the reversal.
		if (num3 > num9)
		{
			MathUtil2.bzmw(ref num2, ref num8);
			MathUtil2.bzmw(ref num4, ref num6);
			MathUtil2.bzmw(ref num3, ref num9);
			MathUtil2.bzmw(ref num5, ref num7);
			num10 = -1;
		}
		int num11 = MathUtil2.bzni(num3);
		int num12 = MathUtil2.bzni(num9);
		// When bzni gives the same value for both end y values, nothing is stored and the fit
		// fails.
		if (num11 == num12)
		{
			return false;
		}
		int point = delta(num2, num4, num6, num8);
		int num13 = delta(num3, num5, num7, num9);
		// Subdivision level from the larger control-point deviation, plus one, capped at 6; the
		// walk then takes 2^base1 steps.
		base1 = LinkedPoint.ComputeLevel(point, num13) + 1;
		if (base1 > 6)
		{
			base1 = 6;
		}
		int num14 = 6;
		// Splits a total shift of 10 between pre-scaling (num14) and the per-step Flag shift:
		// base1 = 5 gives 6 and 1, base1 = 2 gives 8 and 0.
		int num15 = base1 + num14 - 10;
		if (num15 < 0)
		{
			num15 = 0;
			num14 = 10 - base1;
		}
		SetMode((sbyte)num10);
		// Negative step counter, e.g. -8 for base1 = 3, which RefineCoefficients counts up toward
		// zero.
		SetDirection((sbyte)(-1 << base1));
		SetPhase((byte)base1);
		SetFlag((byte)num15);
		// Power-form terms of the x Bezier, then its first, second and third forward differences
		// for a step of 2^-base1; the second and third carry an extra 2^base1 factor that the
		// Phase shift removes when they are added.
		int point2 = scale(3 * (num4 - num2), num14);
		int a = scale(3 * (num2 - num4 - num4 + num6), num14);
		int num16 = scale(num8 + 3 * (num4 - num6) - num2, num14);
		SetCoefficient0(MathUtil2.bznp(num2));
		SetCoefficient2(point2 + (a >> base1) + (num16 >> 2 * base1));
		SetCoefficient4(2 * a + (3 * num16 >> base1 - 1));
		SetCoefficient6(3 * num16 >> base1 - 1);
		point2 = scale(3 * (num5 - num3), num14);
		a = scale(3 * (num3 - num5 - num5 + num7), num14);
		num16 = scale(num9 + 3 * (num5 - num7) - num3, num14);
		SetCoefficient1(MathUtil2.bznp(num3));
		SetCoefficient3(point2 + (a >> base1) + (num16 >> 2 * base1));
		SetCoefficient5(2 * a + (3 * num16 >> base1 - 1));
		SetCoefficient7(3 * num16 >> base1 - 1);
		SetCoefficient8(MathUtil2.bznp(num8));
		SetCoefficient9(MathUtil2.bznp(num9));
		return RefineCoefficients();
	}

	public bool RefineCoefficients()
	{
		int direction = GetDirection();
		int currentX = GetCoefficient0();
		int currentY = GetCoefficient1();
		int phase = GetPhase();
		int flag = GetFlag();
		int nextX;
		int nextY;
		bool result;
		// While the counter is negative the point advances by the first difference and the
		// differences are updated; the step that reaches zero snaps to the stored end point. The
		// loop stops early once TryInitialize returns true.
		do
		{
			if (++direction < 0)
			{
				nextX = currentX + (GetCoefficient2() >> flag);
				SetCoefficient2(GetCoefficient2() + (GetCoefficient4() >> phase));
				SetCoefficient4(GetCoefficient4() + GetCoefficient6());
				nextY = currentY + (GetCoefficient3() >> flag);
				SetCoefficient3(GetCoefficient3() + (GetCoefficient5() >> phase));
				SetCoefficient5(GetCoefficient5() + GetCoefficient7());
			}
			else
			{
				nextX = GetCoefficient8();
				nextY = GetCoefficient9();
			}
			// Clamps y so a chord never moves to a smaller y than the previous point.
			if (nextY < currentY)
			{
				nextY = currentY;
			}
			result = TryInitialize(currentX, currentY, nextX, nextY);
			currentX = nextX;
			currentY = nextY;
		}
		while (direction < 0 && !result);
		SetCoefficient0(nextX);
		SetCoefficient1(nextY);
		SetDirection((sbyte)direction);
		return result;
	}

	private static int scale(int value, int shift)
	{
		return value << shift;
	}

	private static int delta(int x1, int y1, int x2, int y2)
	{
		// Two weighted sums of the four values, each multiplied by 19 and shifted right by 9; the
		// larger magnitude is returned. Four equal values, or evenly spaced ones such as 0, 1, 2,
		// 3, give 0.
		int num = ((x1 << 3) - ((y1 << 4) - y1) + 6 * x2 + y2) * 19 >> 9;
		int num2 = (x1 + 6 * y1 - ((x2 << 4) - x2) + (y2 << 3)) * 19 >> 9;
		return Math.Max(Math.Abs(num), Math.Abs(num2));
	}
}
