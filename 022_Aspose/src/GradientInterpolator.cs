/*
 * Computes one packed ARGB value for a position along a gradient. GradientConverter.wcp finds the
 * colour and transparency stops around the position; if it fails, the result is 0. Colour comes
 * from an Oklab blend of the stop colours. Alpha comes from mapping both stop opacities through a
 * curve, interpolating them with a midpoint-biased factor, and mapping the result back through the
 * inverse curve.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;

internal static class GradientInterpolator
{
	internal static int ComputeGradientColor(Aspose.PSD.FileFormats.Psd.Layers.IGradientColorPoint[] colours, IGradientTransparencyPoint[] opacities, double position)
	{
	    GradientFillSettings2 stopPair;
		if (!GradientConverter.wcp(colours, opacities, position, out stopPair))
		{
			return 0;
		}

		int startRed;
		int startGreen;
		int startBlue;
		ColorSpaceConverter.BlendOklab(stopPair.StartRed(), stopPair.StartGreen(), stopPair.StartBlue(), stopPair.EndRed(), stopPair.EndGreen(), stopPair.EndBlue(), stopPair.Midpoint(), out startRed, out startGreen, out startBlue);

		double noiseFactor = GetInterpolationFactor(stopPair, position);
		// When either opacity is zero or less, the Trig/Smooth pair is used; otherwise the
		// Sine/Invert pair is used. Only the trig branch rounds before clamping to a byte.
		bool useTrigCurve = stopPair.StartOpacity() <= 0.0 || stopPair.EndOpacity() <= 0.0;
		double startValue = useTrigCurve ? TrigCurve(stopPair.StartOpacity()) : SineCurve(stopPair.StartOpacity());
		double endValue = useTrigCurve ? TrigCurve(stopPair.EndOpacity()) : SineCurve(stopPair.EndOpacity());
		double value = startValue + (endValue - startValue) * noiseFactor;
		double alphaValue = useTrigCurve
								? SmoothCurve(value)
								: InvertCurve(value);
		int alpha = useTrigCurve ? ColorMath.ClampToByte(Math.Round(alphaValue * 255.0)) : ColorMath.ClampToByte(alphaValue * 255.0);

		return Color.FromArgb(alpha, startRed, startGreen, startBlue).ToArgb();
	}

	private static double GetInterpolationFactor(GradientFillSettings2 stopPair, double position)
	{
		double start = stopPair.StartTransparencyPoint().Location;
		double end = stopPair.EndTransparencyPoint().Location;
		// Guards against stops at the same or reversed locations. A range of 1e-6 makes the
		// clamped t land at 0 or 1.
		double range = Math.Max(1e-6, end - start);
		double t = ColorMath.ClampUnit((position - start) / range);
		// The median is a percentage, so 50 becomes 0.5.
		double mid = ColorMath.ClampUnit(stopPair.EndTransparencyPoint().MedianPointLocation / 100.0);

		double signFactor;
		if (stopPair.StartOpacity() < stopPair.EndOpacity())
		{
			signFactor = mid;
		}
		else if (stopPair.EndOpacity() < stopPair.StartOpacity())
		{
			signFactor = 1.0 - mid;
		}
		else
		{
			signFactor = 0.0;
		}

		double min = Math.Min(mid, 1.0 - mid);
		double bias = 1.0 + mid * (1.0 - mid);
		// Example: mid 0.25 with rising opacity gives signFactor 0.25, min 0.25 and bias 1.1875,
		// so d ≈ 0.0186. When mid is 0.5 or the opacities are equal, d is 0 and the plain wcp
		// curve is used.
		double d = (0.5 - mid) * signFactor * min * bias;

		if (Math.Abs(d) < 1e-12)
		{
			return GradientConverter.wcp(t, mid);
		}

		double smoothStep = HermiteBlend(t, mid, min * bias);

		// 4s(1−s) is 1 at s = 0.5 and 0 at both ends, so the offset d fades out toward t = 0 and t
		// = 1.
		double v = Math.Pow(4.0 * smoothStep * (1 - smoothStep), signFactor);

		return ColorMath.ClampUnit(smoothStep + d * v);
	}

	private static double HermiteBlend(double x, double midPoint, double linearScale)
	{
		// The Hermite segment only covers the window from s to e around the midpoint; outside it
		// the wcp curve is returned directly.
		double s = midPoint * (1.0 - linearScale);
		double e = midPoint + (1.0 - midPoint) * linearScale;

		if (x <= s || x >= e)
		{
			return GradientConverter.wcp(x, midPoint);
		}

		double range = e - s;
		double t = (x - s) / range;
		double t2 = t * t;
		double t3 = t2 * t;

		double h00 = (2 * t3 - 3 * t2 + 1);
		double h10 = (t3 - 2 * t2 + t);
		double h01 = (-2 * t3 + 3 * t2);
		double h11 = (t3 - t2);

		double p0 = GradientConverter.wcp(s, midPoint);
		double p1 = GradientConverter.wcp(e, midPoint);

		// Tangent slopes for the two ends of the segment, paired with the Hermite basis terms
		// above.
		double m0 = 0.5 / midPoint;
		double m1 = 0.5 / (1.0 - midPoint);

		return h00 * p0 + h10 * range * m0 + h01 * p1 + h11 * range * m1;
	}

	private static double SmoothCurve(double x)
	{
		double t = ColorMath.ClampUnit(x);
		// Maps 0 to 0 and 1 to 1; for example x = 0.5 gives 0.3125.
		return 0.5 * t * t * (3.0 - t);
	}

	private static double TrigCurve(double transparency)
	{
		double val = ColorMath.ClampUnit(transparency);

		// At val 0, a is 2π/3 and cos(a) is −0.5, so the result is 0. At val 1, a is π/2, so the
		// result is 1.
		double a = (2 * Math.PI - Math.Acos(1 - val)) / 3.0;
		return ColorMath.ClampUnit(1.0 + 2 * Math.Cos(a));
	}

	private static double InvertCurve(double noiseFactorInv)
	{
		double f = ColorMath.ClampUnit(noiseFactorInv);

		double l = 0.0;
		double r = 1.0;

		// Bisects for the point where BezierCurve reaches f. Sixteen halvings shrink the interval
		// to 1/65536, and the midpoint of the final interval is used.
		for (int i = 0; i < 16; i++)
		{
			double m = (l + r) * 0.5;
			if (BezierCurve(m) < f)
			{
				l = m;
			}
			else
			{
				r = m;
			}
		}

		double t = (l + r) * 0.5;

		return t * t * (3.0 - 2 * t);
	}

	private static double SineCurve(double noiseFactor)
	{
		double nf = ColorMath.ClampUnit(noiseFactor);

		// At nf 0 this gives t = 0.5 − sin(π/6) = 0. At nf 1 it gives t = 1. Both values then go
		// through BezierCurve.
		double t = 0.5 - Math.Sin(Math.Asin(1 - 2 * nf) / 3);
		return BezierCurve(t);
	}

	private static double BezierCurve(double t)
	{
		double tt = 1.0 - t;
		// A cubic Bernstein curve with control values 0, 0.42, 1 and 1, giving 0 at t = 0 and 1 at
		// t = 1.
		return 1.26 * t * tt * tt + 3 * t * t * tt + t * t * t;
	}
}
