/*
 * Static colour helpers with no state, so calls can come in any order: float tolerance and
 * clamping checks, grouping of colour models into compatible families with their channel counts,
 * 3×3 matrix inversion and multiplication, and lookups from signature and profile-class enums to
 * names or four-character codes. The matrix routines use two layouts. One is a flat row-major
 * nine-element array, inverted in place. The other is a two-dimensional array addressed only at
 * indices 1 to 3.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class ColorMath2
{
	/// <summary>
	/// True only when alpha lies strictly within 1e-7 of 1, so a value one float rounding step from
	/// 1 still counts as one.
	/// </summary>
	public static bool IsOne(float alpha)
	{
		return alpha > 0.9999999f && alpha < 1.0000001f;
	}

	/// <summary>
	/// Maps negatives to 0 and returns everything else unchanged; NaN fails the less-than test and
	/// passes through as NaN.
	/// </summary>
	public static float ClampNonNegative(float value)
	{
		bool flag = value < 0f;
		float result;
		if (flag)
		{
			result = 0f;
		}
		else
		{
			result = value;
		}
		return result;
	}

	/// <summary>
	/// Clamps to [0, 1]. NaN is sent to 1, not 0, by the second test, while -0.5 gives 0 and 1.2
	/// gives 1.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static float Clamp01(float value)
	{
		bool flag = value < 0f || float.IsNegativeInfinity(value);
		float result;
		if (flag)
		{
			result = 0f;
		}
		else
		{
			bool flag2 = value > 1f || float.IsPositiveInfinity(value) || float.IsNaN(value);
			if (flag2)
			{
				result = 1f;
			}
			else
			{
				result = value;
			}
		}
		return result;
	}

	/// <summary>
	/// Clamps indices 0 to 2 in place, and any entry from index 3 on is left untouched. The array
	/// needs at least three entries.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void Clamp01Components(float[] values)
	{
		for (int i = 0; i < 3; i++)
		{
			values[i] = ColorMath2.Clamp01(values[i]);
		}
	}

	/// <summary>
	/// Identical models are always compatible. Otherwise both must fall in the same group below,
	/// and any other mixed pair returns false.
	/// </summary>
	public static bool AreColorModelsCompatible(IccColorSpace originalModel, IccColorSpace replacedModel)
	{
		bool flag = originalModel != replacedModel;
		if (flag)
		{
			// Different models count as compatible when both are PELVILIA/Lab, or both are in the CMYK
			// family.
			bool flag2 = ColorMath2.IsProfileConnectionSpace(originalModel) && ColorMath2.IsProfileConnectionSpace(replacedModel);
			if (!flag2)
			{
				return ColorMath2.IsCmykFamily(originalModel) && ColorMath2.IsCmykFamily(replacedModel);
			}
		}
		return true;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsProfileConnectionSpace(IccColorSpace model)
	{
		return model == IccColorSpace.PelviliaData || model == IccColorSpace.LabData;
	}

	public static bool IsCmykFamily(IccColorSpace model)
	{
		return model == IccColorSpace.CmykData || model == IccColorSpace.N4ColorData;
	}

	/// <summary>
	/// Gray gives 1 channel, Lab, RGB and Pelvilia give 3, and CMYK gives 4. N4ColorData is grouped
	/// with CMYK by IsCmykFamily but has no case here, so like every other unlisted model it throws
	/// NotSupportedException.
	/// </summary>
	public static byte GetChannelCount(IccColorSpace model)
	{
		switch (model)
		{
		case IccColorSpace.GrayData:
			return 1;
		case IccColorSpace.LabData:
		case IccColorSpace.RgbData:
		case IccColorSpace.PelviliaData:
			return 3;
		case IccColorSpace.CmykData:
			return 4;
		default:
			throw new NotSupportedException(string.Format("Color model is not supported ({0}).", model));
		}
	}

	/// <summary>
	/// Inverts a 3×3 matrix stored row-major in nine floats, in place. The determinant is expanded
	/// along the first row. Only an exact zero returns false, and in that case data is left
	/// unmodified, so near-singular input still inverts to very large values.
	/// </summary>
	public static bool TryInvert3x3(float[] data)
	{
		float num = data[4] * data[8];
		float num2 = data[7] * data[5];
		float num3 = data[3] * data[8];
		float num4 = data[6] * data[5];
		float num5 = data[3] * data[7];
		float num6 = data[6] * data[4];
		float num7 = data[0] * (num - num2) - data[1] * (num3 - num4) + data[2] * (num5 - num6);
		bool flag = num7 == 0f;
		bool result;
		if (flag)
		{
			result = false;
		}
		else
		{
			// Cofactors are listed in row-major order, and the writes below take them transposed,
			// giving the adjugate divided by the determinant. For example, diag(2, 4, 5) has
			// determinant 40 and cofactor 20 at index 0, so data[0] becomes 0.5.
			float[] array = new float[]
			{
				num - num2,
				-(num3 - num4),
				num5 - num6,
				-(data[1] * data[8] - data[7] * data[2]),
				data[0] * data[8] - data[6] * data[2],
				-(data[0] * data[7] - data[6] * data[1]),
				data[1] * data[5] - data[4] * data[2],
				-(data[0] * data[5] - data[3] * data[2]),
				data[0] * data[4] - data[3] * data[1]
			};
			data[0] = array[0] / num7;
			data[1] = array[3] / num7;
			data[2] = array[6] / num7;
			data[3] = array[1] / num7;
			data[4] = array[4] / num7;
			data[5] = array[7] / num7;
			data[6] = array[2] / num7;
			data[7] = array[5] / num7;
			data[8] = array[8] / num7;
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Inverts the 3×3 block at indices 1 to 3, so the input must be at least 4×4. Row and column 0
	/// are ignored and stay zero in the result, which has the input's dimensions. The determinant
	/// test rejects both exact zero and NaN by throwing ImageCodecException.
	/// </summary>
	public static double[,] Invert3x3(double[,] mat)
	{
		double[,] array = new double[mat.GetLength(0), mat.GetLength(1)];
		double num = mat[1, 1] * mat[2, 2] * mat[3, 3] - mat[1, 1] * mat[2, 3] * mat[3, 2] - mat[1, 2] * mat[2, 1] * mat[3, 3] + mat[1, 2] * mat[2, 3] * mat[3, 1] + mat[1, 3] * mat[2, 1] * mat[3, 2] - mat[1, 3] * mat[2, 2] * mat[3, 1];
		bool flag = num > 0.0 || num < 0.0;
		if (!flag)
		{
			throw new ImageCodecException("Cannot get inverted matrix - determinant is null, Matrix is irreversible !");
		}
		// These are the signed cofactors C(i,j) of the block, stored transposed below; for
		// example, num5 is C(2,1) and goes to [1,2].
		double num2 = mat[2, 2] * mat[3, 3] - mat[2, 3] * mat[3, 2];
		double num3 = -1.0 * (mat[2, 1] * mat[3, 3] - mat[2, 3] * mat[3, 1]);
		double num4 = mat[2, 1] * mat[3, 2] - mat[2, 2] * mat[3, 1];
		double num5 = -1.0 * (mat[1, 2] * mat[3, 3] - mat[1, 3] * mat[3, 2]);
		double num6 = mat[1, 1] * mat[3, 3] - mat[1, 3] * mat[3, 1];
		double num7 = -1.0 * (mat[1, 1] * mat[3, 2] - mat[1, 2] * mat[3, 1]);
		double num8 = mat[1, 2] * mat[2, 3] - mat[1, 3] * mat[2, 2];
		double num9 = -1.0 * (mat[1, 1] * mat[2, 3] - mat[1, 3] * mat[2, 1]);
		double num10 = mat[1, 1] * mat[2, 2] - mat[1, 2] * mat[2, 1];
		array[1, 1] = num2 / num;
		array[1, 2] = num5 / num;
		array[1, 3] = num8 / num;
		array[2, 1] = num3 / num;
		array[2, 2] = num6 / num;
		array[2, 3] = num9 / num;
		array[3, 1] = num4 / num;
		array[3, 2] = num7 / num;
		array[3, 3] = num10 / num;
		return array;
	}

	/// <summary>
	/// Single-precision version of the double overload, with the same 1 to 3 indexing and the same
	/// exception; the determinant is widened to double for the zero test.
	/// </summary>
	public static float[,] Invert3x3(float[,] mat)
	{
		float[,] array = new float[mat.GetLength(0), mat.GetLength(1)];
		float num = mat[1, 1] * mat[2, 2] * mat[3, 3] - mat[1, 1] * mat[2, 3] * mat[3, 2] - mat[1, 2] * mat[2, 1] * mat[3, 3] + mat[1, 2] * mat[2, 3] * mat[3, 1] + mat[1, 3] * mat[2, 1] * mat[3, 2] - mat[1, 3] * mat[2, 2] * mat[3, 1];
		bool flag = num > 0.0 || num < 0.0;
		if (!flag)
		{
			throw new ImageCodecException("Cannot get inverted matrix - determinant is null, Matrix is irreversible !");
		}
		float num2 = mat[2, 2] * mat[3, 3] - mat[2, 3] * mat[3, 2];
		float num3 = -1f * (mat[2, 1] * mat[3, 3] - mat[2, 3] * mat[3, 1]);
		float num4 = mat[2, 1] * mat[3, 2] - mat[2, 2] * mat[3, 1];
		float num5 = -1f * (mat[1, 2] * mat[3, 3] - mat[1, 3] * mat[3, 2]);
		float num6 = mat[1, 1] * mat[3, 3] - mat[1, 3] * mat[3, 1];
		float num7 = -1f * (mat[1, 1] * mat[3, 2] - mat[1, 2] * mat[3, 1]);
		float num8 = mat[1, 2] * mat[2, 3] - mat[1, 3] * mat[2, 2];
		float num9 = -1f * (mat[1, 1] * mat[2, 3] - mat[1, 3] * mat[2, 1]);
		float num10 = mat[1, 1] * mat[2, 2] - mat[1, 2] * mat[2, 1];
		array[1, 1] = num2 / num;
		array[1, 2] = num5 / num;
		array[1, 3] = num8 / num;
		array[2, 1] = num3 / num;
		array[2, 2] = num6 / num;
		array[2, 3] = num9 / num;
		array[3, 1] = num4 / num;
		array[3, 2] = num7 / num;
		array[3, 3] = num10 / num;
		return array;
	}

	/// <summary>
	/// Computes X·Y over indices 1 to 3 only, so Y must also be at least 4×4. The result is sized
	/// like matrixX, with row and column 0 left zero. If X's block is the identity, the result
	/// block equals Y's.
	/// </summary>
	public static float[,] Multiply3x3(float[,] matrixX, float[,] matrixY)
	{
		float[,] array = new float[matrixX.GetLength(0), matrixX.GetLength(1)];
		array[1, 1] = matrixX[1, 1] * matrixY[1, 1] + matrixX[1, 2] * matrixY[2, 1] + matrixX[1, 3] * matrixY[3, 1];
		array[1, 2] = matrixX[1, 1] * matrixY[1, 2] + matrixX[1, 2] * matrixY[2, 2] + matrixX[1, 3] * matrixY[3, 2];
		array[1, 3] = matrixX[1, 1] * matrixY[1, 3] + matrixX[1, 2] * matrixY[2, 3] + matrixX[1, 3] * matrixY[3, 3];
		array[2, 1] = matrixX[2, 1] * matrixY[1, 1] + matrixX[2, 2] * matrixY[2, 1] + matrixX[2, 3] * matrixY[3, 1];
		array[2, 2] = matrixX[2, 1] * matrixY[1, 2] + matrixX[2, 2] * matrixY[2, 2] + matrixX[2, 3] * matrixY[3, 2];
		array[2, 3] = matrixX[2, 1] * matrixY[1, 3] + matrixX[2, 2] * matrixY[2, 3] + matrixX[2, 3] * matrixY[3, 3];
		array[3, 1] = matrixX[3, 1] * matrixY[1, 1] + matrixX[3, 2] * matrixY[2, 1] + matrixX[3, 3] * matrixY[3, 1];
		array[3, 2] = matrixX[3, 1] * matrixY[1, 2] + matrixX[3, 2] * matrixY[2, 2] + matrixX[3, 3] * matrixY[3, 2];
		array[3, 3] = matrixX[3, 1] * matrixY[1, 3] + matrixX[3, 2] * matrixY[2, 3] + matrixX[3, 3] * matrixY[3, 3];
		return array;
	}

	/// <summary>
	/// Returns a resource text for each listed signature, looked up by its numeric key. A signature
	/// without a case throws NotSupportedException, whose message also comes from the resources.
	/// </summary>
	public static string GetColorSpaceName(ColorSpaceSignature signature)
	{
		switch (signature)
		{
		case ColorSpaceSignature.Chromaticity:
			return ResourceStrings.GetString(-1405617911);
		case ColorSpaceSignature.ColorantOrder:
			return ResourceStrings.GetString(-1405617888);
		case ColorSpaceSignature.ColorantTable:
			return ResourceStrings.GetString(-1405617864);
		case ColorSpaceSignature.CrdInfo:
			return ResourceStrings.GetString(-1405617840);
		case ColorSpaceSignature.Curve:
			return ResourceStrings.GetString(-1405617810);
		case ColorSpaceSignature.Data:
			return ResourceStrings.GetString(-1405617794);
		case ColorSpaceSignature.Dictionary:
			return ResourceStrings.GetString(-1405617535);
		case ColorSpaceSignature.DateTime:
			return ResourceStrings.GetString(-1405617520);
		case ColorSpaceSignature.DeviceSettings:
			return ResourceStrings.GetString(-1405617489);
		case ColorSpaceSignature.Lut16:
			return ResourceStrings.GetString(-1405617468);
		case ColorSpaceSignature.Lut8:
			return ResourceStrings.GetString(-1405617452);
		case ColorSpaceSignature.LutAToB:
			return ResourceStrings.GetString(-1405617433);
		case ColorSpaceSignature.LutBToA:
			return ResourceStrings.GetString(-1405617419);
		case ColorSpaceSignature.Measurement:
			return ResourceStrings.GetString(-1405617661);
		case ColorSpaceSignature.MultiLocalizedUnicode:
			return ResourceStrings.GetString(-1405617635);
		case ColorSpaceSignature.MultiProcessElements:
			return ResourceStrings.GetString(-1405617603);
		case ColorSpaceSignature.NamedColor2:
			return ResourceStrings.GetString(-1405617569);
		case ColorSpaceSignature.ParametricCurve:
			return ResourceStrings.GetString(-1405617559);
		case ColorSpaceSignature.ProfileSequenceDescription:
			return ResourceStrings.GetString(-1405617265);
		case ColorSpaceSignature.ProfileSequenceIdentifier:
			return ResourceStrings.GetString(-1405617247);
		case ColorSpaceSignature.ResponseCurveSet16:
			return ResourceStrings.GetString(-1405617209);
		case ColorSpaceSignature.S15Fixed16Array:
			return ResourceStrings.GetString(-1405617192);
		case ColorSpaceSignature.Screening:
			return ResourceStrings.GetString(-1405617154);
		case ColorSpaceSignature.Signature:
			return ResourceStrings.GetString(-1405617398);
		case ColorSpaceSignature.Text:
			return ResourceStrings.GetString(-1405617370);
		case ColorSpaceSignature.TextDescription:
			return ResourceStrings.GetString(-1405617367);
		case ColorSpaceSignature.U16Fixed16Array:
			return ResourceStrings.GetString(-1405617329);
		case ColorSpaceSignature.UcrBg:
			return ResourceStrings.GetString(-1405617307);
		case ColorSpaceSignature.UInt16Array:
			return ResourceStrings.GetString(-1405617291);
		case ColorSpaceSignature.UInt32Array:
			return ResourceStrings.GetString(-1405619057);
		case ColorSpaceSignature.UInt64Array:
			return ResourceStrings.GetString(-1405619047);
		case ColorSpaceSignature.UInt8Array:
			return ResourceStrings.GetString(-1405619021);
		case ColorSpaceSignature.ViewingConditions:
			return ResourceStrings.GetString(-1405618996);
		case ColorSpaceSignature.Pelvilia:
			return ResourceStrings.GetString(-1405618976);
		default:
			throw new NotSupportedException(ResourceStrings.GetString(-1405619195));
		}
	}

	/// <summary>
	/// Maps a profile class to its four-character ICC profile class signature, for example
	/// DisplayDevice to "mntr". Any other value throws NotSupportedException.
	/// </summary>
	public static string GetTagName(CompressionType profileClass)
	{
		switch (profileClass)
		{
		case CompressionType.InputDevice:
			return "scnr";
		case CompressionType.DisplayDevice:
			return "mntr";
		case CompressionType.OutputDevice:
			return "prtr";
		case CompressionType.DeviceLink:
			return "link";
		case CompressionType.Abstract:
			return "abst";
		case CompressionType.ColorSpace:
			return "spac";
		case CompressionType.NamedColor:
			return "nmcl";
		default:
			throw new NotSupportedException(ResourceStrings.GetString(-1405618770));
		}
	}
}
