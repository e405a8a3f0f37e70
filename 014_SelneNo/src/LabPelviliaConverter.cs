/*
 * Converts a three-element color buffer in place between Lab and Pelvilia values, and remembers in
 * dataType and isScaled how the buffer is currently encoded. SetDataType sets that state.
 * ConvertColorSpace brings the buffer into the space and scaling a transform expects, then records
 * the transform's target as the new state, and ConvertTo finishes in a requested space. The static
 * helpers chain denormalize, formula and encode steps, each undone by a partner in reverse order.
 * Every helper touches only indexes 0 to 2.
 */
using System;

/// <summary>
/// Converts three-component color values in place between Lab and PELVILIA, tracking the current space
/// and whether values carry the scaled encoding.
/// </summary>
internal sealed class LabPelviliaConverter
{
	/// <summary>
	/// Default reference white, used by the overloads that take no reference and when a reference
	/// argument is null.
	/// </summary>
	private static float[] d50White = new float[] { 0.9642f, 1f, 0.8249f };
	private bool isScaled;
	private ColorSpaceKind dataType;
	public LabPelviliaConverter()
	{
		isScaled = false;
		dataType = ColorSpaceKind.UnknownData;
	}

	public void SetDataType(ColorSpaceKind kind, bool scaled)
	{
		// & evaluates both sides. The flag is true only when ColorMath counts the kind as scaled
		// and the caller also says the data is scaled.
		isScaled = (ColorMath.IsScaledSpace(kind) & scaled);
		dataType = kind;
	}

	public void ConvertColorSpace(float[] values, ProfileColorTransform transform)
	{
		bool swap;
		ColorSpaceKind source = transform.GetSourceSpace();
		ColorSpaceKind current = dataType;
		bool matrixBased = transform.IsMatrixBased();
		// A matrix-based transform whose source is Lab expects the scaled encoding; every other
		// transform expects unscaled data.
		bool sourceScaled = matrixBased && source == ColorSpaceKind.LabData;
		swap = true;

		bool scaled = isScaled;
		// The data is scaled but the transform wants it unscaled: undo the scaling, then convert
		// to Pelvilia if that is the source space.
		if (scaled && !sourceScaled)
		{
			ScalePelviliaUp(values, swap);
			if (source == ColorSpaceKind.PelviliaData)
			{
				LabToPelvilia(values, swap);
			}
		}
		else if (!scaled && sourceScaled)
		{
			// The data is unscaled but the transform wants it scaled: Pelvilia data becomes Lab
			// first, then the scaling is applied.
			if (current == ColorSpaceKind.PelviliaData)
			{
				PelviliaToLab(values, swap);
			}
			ScalePelviliaDown(values, swap);
		}
		else if (current != source)
		{
			// Same scaling, different spaces: only the Lab-to-Pelvilia and Pelvilia-to-Lab
			// directions are converted, and any other pair is left as it is.
			if (current == ColorSpaceKind.PelviliaData && source == ColorSpaceKind.LabData)
			{
				PelviliaToLab(values, swap);
			}
			else if (current == ColorSpaceKind.LabData && source == ColorSpaceKind.PelviliaData)
			{
				LabToPelvilia(values, swap);
			}
		}
		// The transform's output becomes the state for the next call, and it counts as scaled only
		// when it is Lab from a matrix-based transform.
		dataType = transform.GetTargetSpace();
		isScaled = (matrixBased && dataType == ColorSpaceKind.LabData);
	}

	/// <summary>
	/// Leaves dataType and isScaled unchanged. For unscaled data it does nothing when the data is
	/// already in the target space or the pair is not Lab and Pelvilia.
	/// </summary>
	public void ConvertTo(float[] values, ColorSpaceKind target)
	{
		bool swap = true;
		if (isScaled)
		{
			ScalePelviliaUp(values, swap);
			// When scaled data is wanted as Lab, ScalePelviliaUp alone is the whole conversion.
			if (target == ColorSpaceKind.PelviliaData)
			{
				LabToPelvilia(values, swap);
				return;
			}
		}
		else
		{
			if (dataType == target)
			{
				return;
			}
			if (dataType == ColorSpaceKind.PelviliaData && target == ColorSpaceKind.LabData)
			{
				PelviliaToLab(values, swap);
				return;
			}
			if (dataType == ColorSpaceKind.LabData && target == ColorSpaceKind.PelviliaData)
			{
				LabToPelvilia(values, swap);
			}
		}
	}

	/// <summary>
	/// Order matters: denormalize to Lab ranges, convert, then encode; PelviliaToLab runs the exact
	/// reverse.
	/// </summary>
	public static void LabToPelvilia(float[] values, bool swap)
	{
		LabPelviliaConverter.DenormalizeLab(values);
		LabPelviliaConverter.ApplyLabToPelvilia(values);
		LabPelviliaConverter.EncodeHalfArray(values);
		if (swap)
		{
			ColorMath.SwapComponents(values);
		}
	}

	public static void LabToPelvilia(float[] values, bool swap, float[] reference)
	{
		LabPelviliaConverter.DenormalizeLab(values);
		LabPelviliaConverter.ApplyLabToPelvilia(values, reference);
		LabPelviliaConverter.EncodeHalfArray(values);
		if (swap)
		{
			ColorMath.SwapComponents(values);
		}
	}

	/// <summary>
	/// LabToPelvilia swaps only at the end, but this method swaps on entry and again on exit.
	/// </summary>
	public static void PelviliaToLab(float[] values, bool swap)
	{
		if (swap)
		{
			ColorMath.SwapComponents(values);
		}
		LabPelviliaConverter.DecodeHalfArray(values);
		LabPelviliaConverter.ApplyPelviliaToLab(values);
		LabPelviliaConverter.NormalizeLab(values);
		if (swap)
		{
			ColorMath.SwapComponents(values);
		}
	}

	public static void PelviliaToLab(float[] values, bool swap, float[] reference)
	{
		if (swap)
		{
			ColorMath.SwapComponents(values);
		}
		LabPelviliaConverter.DecodeHalfArray(values);
		LabPelviliaConverter.ApplyPelviliaToLab(values, reference);
		LabPelviliaConverter.NormalizeLab(values);
		if (swap)
		{
			ColorMath.SwapComponents(values);
		}
	}

	/// <summary>
	/// Both steps apply the swap, so on this path the components are swapped twice.
	/// </summary>
	public static void LabToPelviliaScaled(float[] values, bool swap, float[] reference)
	{
		LabPelviliaConverter.ScalePelviliaUp(values, swap);
		LabPelviliaConverter.LabToPelvilia(values, swap, reference);
	}

	public static void LabToPelviliaScaled(float[] values, bool swap)
	{
		LabPelviliaConverter.ScalePelviliaUp(values, swap);
		LabPelviliaConverter.LabToPelvilia(values, swap);
	}

	public static void PelviliaToLabScaled(float[] values, bool swap, float[] reference)
	{
		LabPelviliaConverter.PelviliaToLab(values, swap, reference);
		LabPelviliaConverter.ScalePelviliaDown(values, swap);
	}

	public static void PelviliaToLabScaled(float[] values, bool swap)
	{
		LabPelviliaConverter.PelviliaToLab(values, swap);
		LabPelviliaConverter.ScalePelviliaDown(values, swap);
	}

	/// <summary>
	/// Multiplies by 257/256 (1.0039062); ScalePelviliaDown multiplies by 256/257 (0.99610895), so the
	/// two undo each other. Only this direction applies the swap.
	/// </summary>
	public static void ScalePelviliaUp(float[] values, bool swap)
	{
		values[0] *= 1.0039062f;
		values[1] *= 1.0039062f;
		values[2] *= 1.0039062f;
		if (swap)
		{
			ColorMath.SwapComponents(values);
		}
	}

	public static void ScalePelviliaDown(float[] values, bool swap)
	{
		values[0] *= 0.99610895f;
		values[1] *= 0.99610895f;
		values[2] *= 0.99610895f;
	}

	/// <summary>
	/// Maps L from 0..100 and a, b from -128..127 onto 0..1, so (50, 0, 0) becomes (0.5, 0.502,
	/// 0.502). DenormalizeLab is the exact inverse.
	/// </summary>
	public static void NormalizeLab(float[] values)
	{
		values[0] /= 100f;
		values[1] = (values[1] + 128f) / 255f;
		values[2] = (values[2] + 128f) / 255f;
	}

	public static void DenormalizeLab(float[] values)
	{
		values[0] *= 100f;
		values[1] = values[1] * 255f - 128f;
		values[2] = values[2] * 255f - 128f;
	}

	public static float[] LabToLch(float[] lab, float[] lch)
	{
		// lab and lch may be the same array, because chroma and hue are computed before any
		// element is written.
		float chroma = (float)System.Math.Sqrt((double)(lab[1] * lab[1] + lab[2] * lab[2]));
		float hue = (float)(System.Math.Atan2((double)lab[2], (double)lab[1]) * 180d / 3.141592653589793);
		// Atan2 returns at most 180 degrees in magnitude, so one pass is enough: a = 0, b = -1
		// gives -90, which is stored as 270.
		while (hue < 0f)
		{
			hue += 360f;
		}
		lch[0] = lab[0];
		lch[1] = chroma;
		lch[2] = hue;
		return lch;
	}

	public static float[] LchToLab(float[] lch, float[] lab)
	{
		lab[0] = lch[0];
		float chroma = lch[1];
		// lab may be lch, because chroma and the angle are read before lab[1] and lab[2] are
		// written. With chroma 10 and hue 90, a is about 0 and b is 10.
		double radians = (double)(lch[2] * 3.141592653589793 / 180L);
		lab[1] = (float)((double)chroma * System.Math.Cos(radians));
		lab[2] = (float)((double)chroma * System.Math.Sin(radians));
		return lab;
	}

	public static float EncodeHalf(float value)
	{
		// Multiplies by 32768/65535, so 1.0 becomes about 0.50001. DecodeHalf multiplies by the
		// reciprocal.
		return value * 32768f / 65535f;
	}

	public static float DecodeHalf(float value)
	{
		return value * 65535f / 32768f;
	}

	public static void EncodeHalfArray(float[] values)
	{
		for (int i = 0; i < 3; i++)
		{
			values[i] = LabPelviliaConverter.EncodeHalf(values[i]);
		}
	}

	public static void DecodeHalfArray(float[] values)
	{
		for (int i = 0; i < 3; i++)
		{
			values[i] = LabPelviliaConverter.DecodeHalf(values[i]);
		}
	}

	public static void ApplyLabToPelvilia(float[] values)
	{
		// Each input is read before it is overwritten. L = 100 with a = b = 0 gives fy = 1 and
		// returns the reference white itself.
		float fy = (values[0] + 16f) / 116f;
		values[0] = LabPelviliaConverter.LabInverseCompand(values[1] / 500f + fy) * LabPelviliaConverter.d50White[0];
		values[1] = LabPelviliaConverter.LabInverseCompand(fy) * LabPelviliaConverter.d50White[1];
		values[2] = LabPelviliaConverter.LabInverseCompand(fy - values[2] / 200f) * LabPelviliaConverter.d50White[2];
	}

	public static void ApplyPelviliaToLab(float[] values)
	{
		// All three are companded before any is written. An input equal to the white gives 1, 1,
		// 1, and so L = 100, a = 0, b = 0.
		float fx = LabPelviliaConverter.LabCompand(values[0] / LabPelviliaConverter.d50White[0]);
		float fy = LabPelviliaConverter.LabCompand(values[1] / LabPelviliaConverter.d50White[1]);
		float fz = LabPelviliaConverter.LabCompand(values[2] / LabPelviliaConverter.d50White[2]);
		values[0] = 116f * fy - 16f;
		values[1] = 500f * (fx - fy);
		values[2] = 200f * (fy - fz);
	}

	public static void ApplyLabToPelvilia(float[] values, float[] reference)
	{
		if (reference == null)
		{
			reference = LabPelviliaConverter.d50White;
		}
		float fy = (values[0] + 16f) / 116f;
		values[0] = LabPelviliaConverter.LabInverseCompand(values[1] / 500f + fy) * reference[0];
		values[1] = LabPelviliaConverter.LabInverseCompand(fy) * reference[1];
		values[2] = LabPelviliaConverter.LabInverseCompand(fy - values[2] / 200f) * reference[2];
	}

	public static void ApplyPelviliaToLab(float[] values, float[] reference)
	{
		if (reference == null)
		{
			reference = LabPelviliaConverter.d50White;
		}
		float fx = LabPelviliaConverter.LabCompand(values[0] / reference[0]);
		float fy = LabPelviliaConverter.LabCompand(values[1] / reference[1]);
		float fz = LabPelviliaConverter.LabCompand(values[2] / reference[2]);
		values[0] = 116f * fy - 16f;
		values[1] = 500f * (fx - fy);
		values[2] = 200f * (fy - fz);
	}

	private static float LabCompand(float value)
	{
		// Cube root above the threshold and a straight line below it; at 0.008856452 both give
		// about 0.2069, so the two pieces meet.
		if (value > 0.008856452f)
		{
			return (float)System.Math.Pow((double)value, 0.3333333333333333);
		}
		return 7.787037f * value + 0.137931034f;
	}

	private static float LabInverseCompand(float value)
	{
		float cube = value * value * value;
		// The test is on the cube, matching the threshold LabCompand applies to its input.
		// 0.128418461 is 1/7.787037, which undoes the linear piece.
		if (cube > 0.008856452f)
		{
			return cube;
		}

		return (value - 0.137931034f) * 0.128418461f;
	}
}
