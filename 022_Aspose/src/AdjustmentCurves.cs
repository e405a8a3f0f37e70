/*
 * Builds lookup tables and coefficient sets from one integer level. ApplyLevel is the only entry
 * point. A negative level drives the saturation, hue, lightness, level and coefficient builders
 * with its magnitude. A non-negative level builds the two linear ramps and a gamma value. Every
 * builder scales its input as n / 25, so level 25 maps to 1.0, and derives its entries through
 * EvaluatePolynomial, whose coefficient lists run from the highest power down. The getters return
 * the stored array references themselves, so callers share these arrays.
 */
using System;

internal sealed class AdjustmentCurves
{
	/// <summary>
	/// Last level passed to ApplyLevel; a repeated value is skipped, and because the field starts
	/// at 0, a first call with 0 builds no table at all.
	/// </summary>
	private int level;

	private double gamma;

	/// <summary>
	/// Filled by BuildHueMap with 361 entries, one for each index 0 to 360.
	/// </summary>
	private int[] hueMap;

	/// <summary>
	/// Filled by BuildSaturationCurve with 101 entries, each clamped to 0 through 100.
	/// </summary>
	private int[] saturationCurve;

	/// <summary>
	/// Filled by BuildLightnessCurve with 101 entries, each clamped to 0 through 100.
	/// </summary>
	private int[] lightnessCurve;

	/// <summary>
	/// 256 entries from BuildRamp, running from 0 to 1.0.
	/// </summary>
	private double[] ramp;

	/// <summary>
	/// 769 entries from BuildRamp, running from 0 to 1.0 in steps of one third of 1/255.
	/// </summary>
	private double[] rampThird;

	/// <summary>
	/// 45 entries from BuildLevels; index 0 is never written.
	/// </summary>
	private double[] levels;

	private double[][] coefficientsA;

	private double[][] coefficientsB;

	private double[][] coefficientsC;

	private double[][] coefficientsD;

	public AdjustmentCurves(int value)
	{
		ApplyLevel(value);
	}

	public double GetGamma()
	{
		return gamma;
	}

	public void SetGamma(double value)
	{
		gamma = value;
	}

	public int[] GetHueMap()
	{
		return hueMap;
	}

	public void SetHueMap(int[] value)
	{
		hueMap = value;
	}

	public int[] GetSaturationCurve()
	{
		return saturationCurve;
	}

	public void SetSaturationCurve(int[] value)
	{
		saturationCurve = value;
	}

	public int[] GetLightnessCurve()
	{
		return lightnessCurve;
	}

	public void SetLightnessCurve(int[] value)
	{
		lightnessCurve = value;
	}

	public double[] GetRamp()
	{
		return ramp;
	}

	public void SetRamp(double[] value)
	{
		ramp = value;
	}

	public double[] GetRampThird()
	{
		return rampThird;
	}

	public void SetRampThird(double[] value)
	{
		rampThird = value;
	}

	public double[] GetLevels()
	{
		return levels;
	}

	public void SetLevels(double[] value)
	{
		levels = value;
	}

	public double[][] GetCoefficientsA()
	{
		return coefficientsA;
	}

	public void SetCoefficientsA(double[][] value)
	{
		coefficientsA = value;
	}

	public double[][] GetCoefficientsB()
	{
		return coefficientsB;
	}

	public void SetCoefficientsB(double[][] value)
	{
		coefficientsB = value;
	}

	public double[][] GetCoefficientsC()
	{
		return coefficientsC;
	}

	public void SetCoefficientsC(double[][] value)
	{
		coefficientsC = value;
	}

	public double[][] GetCoefficientsD()
	{
		return coefficientsD;
	}

	public void SetCoefficientsD(double[][] value)
	{
		coefficientsD = value;
	}

	/// <summary>
	/// Sums coefficients[i] * x^(degree - i), so the first coefficient multiplies the highest
	/// power; for x = 2 and {1, 0, 3} this gives 4 + 0 + 3 = 7. An empty array gives degree -1,
	/// skips the loop and returns 0.
	/// </summary>
	public static double EvaluatePolynomial(double x, double[] coefficients)
	{
		double sum = 0.0;
		int degree = coefficients.Length - 1;
		for (int i = 0; i <= degree; i++)
		{
			sum += coefficients[i] * Math.Pow(x, degree - i);
		}
		return sum;
	}

	/// <summary>
	/// Rebuilds only when the level changes. Tables from the other sign's branch are left as they
	/// were, so after going from -10 to 10 the saturation, hue and lightness arrays still hold the
	/// values built for 10.
	/// </summary>
	public void ApplyLevel(int n)
	{
		if (level != n)
		{
			level = n;
			// Negative levels use their magnitude: -50 builds every curve with n = 50, that is x =
			// 2.0.
			if (n < 0)
			{
				BuildSaturationCurve(-n);
				BuildHueMap(-n);
				BuildLightnessCurve(-n);
				BuildLevels(-n);
				BuildCoefficients(-n);
				return;
			}
			BuildRamp(n);
		}
	}

	private void BuildCoefficients(int n)
	{
		// The int is divided by a float, so x has float precision before widening to double; n =
		// 50 gives 2.0. Each entry below is a cubic in x, except the first of set A, which is
		// quadratic. Row lengths differ: A has 3, 3, 4; B has 4, 4, 4, 4, 3; C has 4, 3, 4, 4, 4;
		// D has 3, 4, 4, 3.
		double x = n / 25f;
		SetCoefficientsA(new double[3][]);
		GetCoefficientsA()[0] = new double[3];
		GetCoefficientsA()[0][0] = EvaluatePolynomial(x, new double[3] { 0.0049, -0.0211, -0.0201 });
		GetCoefficientsA()[0][1] = EvaluatePolynomial(x, new double[4] { 0.0026, -0.0414, 0.1231, -0.0076 });
		GetCoefficientsA()[0][2] = EvaluatePolynomial(x, new double[4] { 0.0712, -0.5287, 1.1089, -0.5877 });
		GetCoefficientsA()[1] = new double[3];
		GetCoefficientsA()[1][0] = EvaluatePolynomial(x, new double[4] { -0.0047, -0.4981, 2.3748, -0.0136 });
		GetCoefficientsA()[1][1] = EvaluatePolynomial(x, new double[4] { -0.2243, 4.2551, -14.534, 7.3328 });
		GetCoefficientsA()[1][2] = EvaluatePolynomial(x, new double[4] { 0.3728, -5.3158, 18.063, -11.365 });
		GetCoefficientsA()[2] = new double[4];
		GetCoefficientsA()[2][0] = EvaluatePolynomial(x, new double[4] { -13.773, 91.308, -180.21, 93.758 });
		GetCoefficientsA()[2][1] = EvaluatePolynomial(x, new double[4] { 111.74, -740.29, 1450.3, -733.44 });
		GetCoefficientsA()[2][2] = EvaluatePolynomial(x, new double[4] { -261.1, 1723.0, -3343.5, 1642.3 });
		GetCoefficientsA()[2][3] = EvaluatePolynomial(x, new double[4] { 150.11, -960.84, 1810.4, -801.1 });
		SetCoefficientsB(new double[5][]);
		GetCoefficientsB()[0] = new double[4];
		GetCoefficientsB()[0][0] = EvaluatePolynomial(x, new double[4] { 8.694e-05, -0.00062667, 0.0012914, -0.00071834 });
		GetCoefficientsB()[0][1] = EvaluatePolynomial(x, new double[4] { -0.00071417, 0.0052025, -0.010838, 0.006 });
		GetCoefficientsB()[0][2] = EvaluatePolynomial(x, new double[4] { 0.0017656, -0.013081, 0.027854, -0.015622 });
		GetCoefficientsB()[0][3] = EvaluatePolynomial(x, new double[4] { -0.0012833, 0.00974, -0.021617, 0.01316 });
		GetCoefficientsB()[1] = new double[4];
		GetCoefficientsB()[1][0] = EvaluatePolynomial(x, new double[4] { -0.014477, 0.10218, -0.20119, 0.10064 });
		GetCoefficientsB()[1][1] = EvaluatePolynomial(x, new double[4] { 0.12088, -0.86796, 1.749, -0.89016 });
		GetCoefficientsB()[1][2] = EvaluatePolynomial(x, new double[4] { -0.3053, 2.2451, -4.6909, 2.4989 });
		GetCoefficientsB()[1][3] = EvaluatePolynomial(x, new double[4] { 0.2263, -1.7134, 3.7732, -2.2535 });
		GetCoefficientsB()[2] = new double[4];
		GetCoefficientsB()[2][0] = EvaluatePolynomial(x, new double[4] { 0.85, -6.0635, 12.047, -5.9519 });
		GetCoefficientsB()[2][1] = EvaluatePolynomial(x, new double[4] { -7.0701, 51.363, -104.7, 53.019 });
		GetCoefficientsB()[2][2] = EvaluatePolynomial(x, new double[4] { 17.707, -131.89, 279.71, -150.4 });
		GetCoefficientsB()[2][3] = EvaluatePolynomial(x, new double[4] { -12.879, 98.463, -219.21, 131.89 });
		GetCoefficientsB()[3] = new double[4];
		GetCoefficientsB()[3][0] = EvaluatePolynomial(x, new double[4] { -33.686, 279.48, -717.65, 568.18 });
		GetCoefficientsB()[3][1] = EvaluatePolynomial(x, new double[4] { 261.5, -2177.4, 5593.4, -4377.7 });
		GetCoefficientsB()[3][2] = EvaluatePolynomial(x, new double[4] { -431.31, 3514.9, -8637.6, 6145.2 });
		GetCoefficientsB()[3][3] = EvaluatePolynomial(x, new double[4] { 198.91, -1571.0, 3625.2, -2246.9 });
		GetCoefficientsB()[4] = new double[3];
		GetCoefficientsB()[4][0] = EvaluatePolynomial(x, new double[4] { -28.387, 304.75, -961.53, 707.45 });
		GetCoefficientsB()[4][1] = EvaluatePolynomial(x, new double[4] { 67.534, -948.81, 3674.2, -3810.4 });
		GetCoefficientsB()[4][2] = EvaluatePolynomial(x, new double[4] { 25.057, 140.59, -1639.5, 2491.4 });
		SetCoefficientsC(new double[5][]);
		GetCoefficientsC()[0] = new double[4];
		GetCoefficientsC()[0][0] = EvaluatePolynomial(x, new double[4] { -3.455e-05, 0.00028283, -0.00067377, 0.00044217 });
		GetCoefficientsC()[0][1] = EvaluatePolynomial(x, new double[4] { 0.000281, -0.0022905, 0.005459, -0.0036495 });
		GetCoefficientsC()[0][2] = EvaluatePolynomial(x, new double[4] { -0.00072444, 0.0058847, -0.014079, 0.0095023 });
		GetCoefficientsC()[0][3] = EvaluatePolynomial(x, new double[4] { 0.00062983, -0.005041, 0.011926, -0.008115 });
		GetCoefficientsC()[1] = new double[3];
		GetCoefficientsC()[1][0] = EvaluatePolynomial(x, new double[4] { -0.0025, 0.02145, -0.05735, 0.0499 });
		GetCoefficientsC()[1][1] = EvaluatePolynomial(x, new double[4] { 0.017717, -0.15275, 0.41023, -0.324 });
		GetCoefficientsC()[1][2] = EvaluatePolynomial(x, new double[4] { -0.035733, 0.28975, -0.71592, 0.535 });
		GetCoefficientsC()[2] = new double[4];
		GetCoefficientsC()[2][0] = EvaluatePolynomial(x, new double[4] { -0.1665, 1.4309, -3.417, 2.0391 });
		GetCoefficientsC()[2][1] = EvaluatePolynomial(x, new double[4] { 1.388, -11.93, 28.807, -17.915 });
		GetCoefficientsC()[2][2] = EvaluatePolynomial(x, new double[4] { -3.7728, 32.518, -80.215, 51.829 });
		GetCoefficientsC()[2][3] = EvaluatePolynomial(x, new double[4] { 3.6267, -30.418, 74.39, -50.367 });
		GetCoefficientsC()[3] = new double[4];
		GetCoefficientsC()[3][0] = EvaluatePolynomial(x, new double[4] { 1.9834, -17.215, 39.711, -21.359 });
		GetCoefficientsC()[3][1] = EvaluatePolynomial(x, new double[4] { -17.441, 151.01, -354.4, 201.32 });
		GetCoefficientsC()[3][2] = EvaluatePolynomial(x, new double[4] { 51.661, -448.73, 1089.7, -662.09 });
		GetCoefficientsC()[3][3] = EvaluatePolynomial(x, new double[4] { -52.207, 442.38, -1083.7, 725.37 });
		GetCoefficientsC()[4] = new double[4];
		GetCoefficientsC()[4][0] = EvaluatePolynomial(x, new double[4] { -4.9682, 54.093, -145.91, 93.669 });
		GetCoefficientsC()[4][1] = EvaluatePolynomial(x, new double[4] { 41.395, -434.91, 1150.5, -727.89 });
		GetCoefficientsC()[4][2] = EvaluatePolynomial(x, new double[4] { -130.47, 1277.5, -3288.0, 2008.9 });
		GetCoefficientsC()[4][3] = EvaluatePolynomial(x, new double[4] { 159.48, -1446.4, 3688.3, -2468.4 });
		SetCoefficientsD(new double[4][]);
		GetCoefficientsD()[0] = new double[3];
		GetCoefficientsD()[0][0] = EvaluatePolynomial(x, new double[4] { -6.667e-05, 0.00035, -0.0004333, 0.0003 });
		GetCoefficientsD()[0][1] = EvaluatePolynomial(x, new double[4] { 0.00043833, -0.002545, 0.0041667, -0.00146 });
		GetCoefficientsD()[0][2] = EvaluatePolynomial(x, new double[4] { -0.00019167, 0.00075, -0.00020833, -0.00065 });
		GetCoefficientsD()[1] = new double[4];
		GetCoefficientsD()[1][0] = EvaluatePolynomial(x, new double[4] { -0.0238, 0.1372, -0.1917, 0.0567 });
		GetCoefficientsD()[1][1] = EvaluatePolynomial(x, new double[4] { 0.1949, -1.14, 1.6522, -0.5522 });
		GetCoefficientsD()[1][2] = EvaluatePolynomial(x, new double[4] { -0.4895, 2.9189, -4.4668, 1.5752 });
		GetCoefficientsD()[1][3] = EvaluatePolynomial(x, new double[4] { 0.3048, -1.821, 2.8449, -1.1228 });
		GetCoefficientsD()[2] = new double[4];
		GetCoefficientsD()[2][0] = EvaluatePolynomial(x, new double[4] { 0.9212, -5.0955, 6.2532, -1.5164 });
		GetCoefficientsD()[2][1] = EvaluatePolynomial(x, new double[4] { -8.2125, 47.816, -67.749, 22.466 });
		GetCoefficientsD()[2][2] = EvaluatePolynomial(x, new double[4] { 22.038, -134.76, 213.85, -85.945 });
		GetCoefficientsD()[2][3] = EvaluatePolynomial(x, new double[4] { -13.849, 86.785, -148.99, 71.976 });
		GetCoefficientsD()[3] = new double[3];
		GetCoefficientsD()[3][0] = EvaluatePolynomial(x, new double[4] { 25.96, -198.26, 437.58, -223.47 });
		GetCoefficientsD()[3][1] = EvaluatePolynomial(x, new double[4] { -131.0, 1012.0, -2243.1, 1332.8 });
		GetCoefficientsD()[3][2] = EvaluatePolynomial(x, new double[4] { 111.1, -899.14, 2176.7, -1401.4 });
	}

	private void BuildLevels(int n)
	{
		double x = n / 25f;
		// Index 0 is never assigned and stays 0.0; indices 1 to 44 are filled piecewise below.
		SetLevels(new double[45]);
		// Three polynomials in the entry position, each of whose coefficients is a cubic in x: a
		// quartic for indices 1 to 10, a cubic for 11 to 20 and a quadratic for 21 to 44.
		double[][] coefficients = new double[3][]
		{
			new double[5]
			{
				EvaluatePolynomial(x, new double[4] { -0.077, 0.4345, -0.7855, 0.3939 }),
				EvaluatePolynomial(x, new double[4] { 2.1788, -12.398, 22.436, -11.426 }),
				EvaluatePolynomial(x, new double[4] { -20.155, 114.32, -205.97, 105.35 }),
				EvaluatePolynomial(x, new double[4] { 66.218, -369.44, 658.73, -333.88 }),
				EvaluatePolynomial(x, new double[4] { -46.972, 262.08, -467.44, 236.83 })
			},
			new double[4]
			{
				EvaluatePolynomial(x, new double[4] { 0.0298, -0.136, 0.1598, -0.0469 }),
				EvaluatePolynomial(x, new double[4] { -0.5861, 2.9172, -4.0945, 1.662 }),
				EvaluatePolynomial(x, new double[4] { 2.566, -13.584, 20.838, -9.7464 }),
				EvaluatePolynomial(x, new double[4] { 3.6945, -22.467, 47.239, -23.267 })
			},
			new double[3]
			{
				EvaluatePolynomial(x, new double[4] { 0.0019, -0.0117, 0.0215, -0.0086 }),
				EvaluatePolynomial(x, new double[4] { -0.0351, 0.1591, -0.2068, -0.0536 }),
				EvaluatePolynomial(x, new double[4] { 0.0394, 0.7203, -1.9043, 3.5898 })
			}
		};
		for (int i = 1; i < 11; i++)
		{
			GetLevels()[i] = EvaluatePolynomial(i, coefficients[0]);
		}
		for (int j = 11; j < 21; j++)
		{
			// Each later segment restarts its position at 1, so index 11 evaluates the cubic at 1
			// and index 20 evaluates it at 10.
			int position = j - 10;
			GetLevels()[j] = EvaluatePolynomial(position, coefficients[1]);
		}
		for (int i = 21; i < 45; i++)
		{
			// Index 21 evaluates the quadratic at 1 and index 44 evaluates it at 24.
			int position = i - 20;
			GetLevels()[i] = EvaluatePolynomial(position, coefficients[2]);
		}
	}

	private void BuildSaturationCurve(int n)
	{
		double x = n / 25f;
		// Shifts x by half of x raised to the power -x. n = 25 gives x = 1 and 1 + 0.5 = 1.5; n =
		// 50 gives 2 + 0.5 * 0.25 = 2.125.
		x += Math.Pow(x, 0.0 - x) * 0.5;
		// Five coefficients make a quartic in the table index; the divisions by 10000 and 10
		// rescale the first three terms.
		double[] coefficients = new double[5]
		{
			EvaluatePolynomial(x, new double[4] { 0.0667, -0.4, 0.7333, -1.4 }) / 10000.0,
			EvaluatePolynomial(x, new double[4] { -26.0, 189.5, -458.5, 480.0 }) / 10000.0,
			EvaluatePolynomial(x, new double[4] { 1.6238, -11.918, 30.899, -26.471 }) / 10.0,
			EvaluatePolynomial(x, new double[4] { -3.6788, 28.407, -94.383, 153.57 }),
			EvaluatePolynomial(x, new double[4] { 19.825, -138.64, 324.65, -334.23 })
		};
		SetSaturationCurve(new int[101]);
		for (int i = 0; i < 101; i++)
		{
			// The quartic result is divided by 100 and then rounded, with halves going to even by
			// Math.Round's default; the two checks below clamp each entry to 0 through 100.
			GetSaturationCurve()[i] = (int)Math.Round(EvaluatePolynomial(i, coefficients) / 100.0);
			if (GetSaturationCurve()[i] > 100)
			{
				GetSaturationCurve()[i] = 100;
			}
			if (GetSaturationCurve()[i] < 0)
			{
				GetSaturationCurve()[i] = 0;
			}
		}
	}

	private void BuildHueMap(int n)
	{
		double x = n / 25f;
		// Three quadratics in x set the divisors and the offset; at n = 25 (x = 1), lowDivisor is
		// 2.0, highOffset is 32.0 and highDivisor is 14.0.
		double lowDivisor = EvaluatePolynomial(x, new double[3] { 0.05, -0.05, 2.0 });
		double highOffset = EvaluatePolynomial(x, new double[3] { 1.5, -9.5, 40.0 });
		double highDivisor = EvaluatePolynomial(x, new double[3] { -0.5, 3.5, 11.0 });
		// lowDivisor follows 0.05x² - 0.05x + 2 and is held to at most 2.3.
		if (lowDivisor > 2.3)
		{
			lowDivisor = 2.3;
		}
		SetHueMap(new int[361]);
		for (int i = 0; i < 361; i++)
		{
			// Maps indices 0 to 360 onto -2 to 2: i = 0 gives -2, i = 180 gives 0 and i = 360
			// gives 2.
			double angle = ((double)i / 30.0 - 6.0) / 3.0;
			// Logistic of angle; the next three steps centre it so that i = 180 lands on 180. For
			// i = 0 the value goes about 0.119, then -0.381, then -184.7, then -4.7.
			double value = 1.0 - 1.0 / (1.0 + Math.Exp(angle));
			value -= 0.5;
			value *= 485.0;
			value += 180.0;
			// Four bands by index. Below 90 it adds value / lowDivisor. From 90 to 179 it adds
			// (180 - value) / lowDivisor. From 180 to 269 it subtracts value / highDivisor. From
			// 270 on it subtracts highOffset - value / highDivisor. At n = 25, i = 180 gives 180 -
			// 180 / 14 ≈ 167.1, stored as 167, and i = 0 gives -4.7 - 2.35 ≈ -7.
			value = ((i >= 90) ? ((i < 180) ? (value + 180.0 / lowDivisor - value / lowDivisor) : ((i < 270) ? (value - value / highDivisor) : (value - (highOffset - value / highDivisor)))) : (value + value / lowDivisor));
			// Only results above 359 wrap to 0; every other result, negatives included, is stored
			// as rounded.
			if (value > 359.0)
			{
				value = 0.0;
			}
			GetHueMap()[i] = (int)Math.Round(value);
		}
	}

	private void BuildLightnessCurve(int n)
	{
		double x = n / 25f;
		// A quadratic in the table index whose coefficients are cubics in x; the constant term is
		// divided by -100.
		double[] coefficients = new double[3]
		{
			EvaluatePolynomial(x, new double[4] { -7.3e-05, 0.000554, -0.000427, 3.5e-05 }),
			EvaluatePolynomial(x, new double[4] { 0.006933, -0.05213, 0.026177, 1.0392 }),
			EvaluatePolynomial(x, new double[4] { 7.095, -54.725, 65.17, 322.79 }) / -100.0
		};
		SetLightnessCurve(new int[101]);
		for (int i = 0; i < 101; i++)
		{
			// Rounded with halves going to even, then clamped to 0 through 100 by the checks
			// below.
			GetLightnessCurve()[i] = (int)Math.Round(EvaluatePolynomial(i, coefficients));
			if (GetLightnessCurve()[i] > 100)
			{
				GetLightnessCurve()[i] = 100;
			}
			if (GetLightnessCurve()[i] < 0)
			{
				GetLightnessCurve()[i] = 0;
			}
		}
	}

	private void BuildRamp(int n)
	{
		// rampThird has 769 entries, so its last entry, 768 / 3 / 255, is exactly 1.0; ramp's 256
		// entries run from 0 to 255 / 255 = 1.0.
		SetRampThird(new double[769]);
		SetRamp(new double[256]);
		// This loop fills rampThird only up to index 255; the next loop fills the rest.
		for (int i = 0; i < ramp.Length; i++)
		{
			// The divisions are done in float and then widened to double, so the entries carry
			// float rounding.
			ramp[i] = i / 255f;
			rampThird[i] = i / 3f / 255f;
		}
		for (int j = 256; j < rampThird.Length; j++)
		{
			rampThird[j] = j / 3f / 255f;
		}
		double x = n / 25f;
		// At n = 25 (x = 1) the cubic sums to -0.0167 + 0.1 + 0.0167 + 0.4 = 0.5; at n = 0 it is
		// 0.4.
		SetGamma(EvaluatePolynomial(x, new double[4] { -0.0167, 0.1, 0.0167, 0.4 }));
	}
}
