/*
 * Stores horizontal and vertical resolution, each as a numerator, a denominator and a power-of-ten
 * exponent. The two resolution getters turn one set of these into a rounded whole number using
 * ImageLimits.InchesPerMeter.
 */
using System;

namespace Aspose.PSD
{
	internal sealed class FractionalMeasure
	{
		private ushort horizNumerator;

		private ushort horizDenominator;

		private byte horizExponent;

		private ushort vertNumerator;

		private ushort vertDenominator;

		private byte vertExponent;

		public FractionalMeasure()
		{
		}

		public ushort GetHorizNumerator()
		{
			return horizNumerator;
		}

		public void SetHorizNumerator(ushort value)
		{
			horizNumerator = value;
		}

		public ushort GetHorizDenominator()
		{
			return horizDenominator;
		}

		public void SetHorizDenominator(ushort value)
		{
			horizDenominator = value;
		}

		public byte GetHorizExponent()
		{
			return horizExponent;
		}

		public void SetHorizExponent(byte value)
		{
			horizExponent = value;
		}

		public ushort GetVertNumerator()
		{
			return vertNumerator;
		}

		public void SetVertNumerator(ushort value)
		{
			vertNumerator = value;
		}

		public ushort GetVertDenominator()
		{
			return vertDenominator;
		}

		public void SetVertDenominator(ushort value)
		{
			vertDenominator = value;
		}

		public byte GetVertExponent()
		{
			return vertExponent;
		}

		public void SetVertExponent(byte value)
		{
			vertExponent = value;
		}

		/// <summary>
		/// Computes numerator / denominator × 10^exponent / InchesPerMeter, then rounds. For
		/// example, 254/100 × 10^2 gives 254 before the division. The denominator defaults to 0, so
		/// set it before calling. Math.Round rounds midpoints to even.
		/// </summary>
		public uint GetHorizResolution()
		{
			return (uint)Math.Round((double)horizNumerator / horizDenominator * Math.Pow(10.0, horizExponent) / ImageLimits.InchesPerMeter);
		}

		/// <summary>
		/// Uses the same formula with the vertical fields.
		/// </summary>
		public uint GetVertResolution()
		{
			return (uint)Math.Round((double)vertNumerator / vertDenominator * Math.Pow(10.0, vertExponent) / ImageLimits.InchesPerMeter);
		}
	}
}
