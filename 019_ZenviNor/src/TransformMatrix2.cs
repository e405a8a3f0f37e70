/*
 * Holds a 2D affine matrix as six doubles ordered m11, m12, m21, m22, dx, dy, starting at
 * identity. The constructor and SetMatrix both run Decompose, which derives rotation, scale, shear
 * and translation and then refreshes the normalized matrix, flag and magnitude. These derived
 * values are cached and follow the matrix only when it changes through SetMatrix.
 */
using System;
using ZenviNor;

[StringValue]
internal sealed class TransformMatrix2
{
	private double[] matrix;

	private bool isIdentity;

	private double rotation;

	private PointF scale;

	private PointF shear;

	private PointF translation;

	private double[] normalizedMatrix;

	private double magnitude;

	public TransformMatrix2()
	{
		matrix = new double[6] { 1.0, 0.0, 0.0, 1.0, 0.0, 0.0 };
		Decompose();
	}

	public double[] GetMatrix()
	{
		return matrix;
	}

	/// <summary>
	/// The array is kept by reference, so editing it later, or the array returned by GetMatrix,
	/// leaves the derived values stale until SetMatrix runs again.
	/// </summary>
	public void SetMatrix(double[] value)
	{
		if (value.Length != 6)
		{
			throw new FormatException(ResourceStrings2.GetString(-923777407));
		}
		matrix = value;
		Decompose();
	}

	public bool GetIsIdentity()
	{
		return isIdentity;
	}

	private void SetIsIdentity(bool value)
	{
		isIdentity = value;
	}

	public double GetRotation()
	{
		return rotation;
	}

	private void SetRotation(double value)
	{
		rotation = value;
	}

	public PointF GetScale()
	{
		return scale;
	}

	private void SetScale(PointF value)
	{
		scale = value;
	}

	public PointF GetShear()
	{
		return shear;
	}

	private void SetShear(PointF value)
	{
		shear = value;
	}

	public PointF GetTranslation()
	{
		return translation;
	}

	private void SetTranslation(PointF value)
	{
		translation = value;
	}

	public double[] GetNormalizedMatrix()
	{
		return normalizedMatrix;
	}

	private void SetNormalizedMatrix(double[] value)
	{
		normalizedMatrix = value;
	}

	public double GetMagnitude()
	{
		return magnitude;
	}

	private void SetMagnitude(double value)
	{
		magnitude = value;
	}

	private void Decompose()
	{
		double m11 = matrix[0];
		double m12 = matrix[1];
		double m21 = matrix[2];
		double m22 = matrix[3];
		double dx = matrix[4];
		double dy = matrix[5];
		double determinant = m11 * m22 - m12 * m21;
		PointF translationValue = new PointF((float)dx, (float)dy);
		double angle = 0.0;
		PointF scaleValue = default(PointF);
		PointF shearValue = default(PointF);
		// The first row is used when it is nonzero. For {2,0,0,3,5,7}: length 2, angle 0,
		// determinant 6, so scale is (2,3) and shear is 0. For {0,1,-1,0,0,0}: acos(0) gives a
		// rotation of π/2 and a scale of (1,1).
		if (m11 != 0.0 || m12 != 0.0)
		{
			double length = global::System.Math.Sqrt(m11 * m11 + m12 * m12);
			angle = ((m12 > 0.0) ? global::System.Math.Acos(m11 / length) : (0.0 - global::System.Math.Acos(m11 / length)));
			scaleValue.X = (float)length;
			scaleValue.Y = (float)(determinant / length);
			shearValue.X = (float)global::System.Math.Atan((m11 * m21 + m12 * m22) / (length * length));
			shearValue.Y = 0f;
		}
		else if (m21 != 0.0 || m22 != 0.0)
		{
			double length = global::System.Math.Sqrt(m21 * m21 + m22 * m22);
			angle = 1.5707963267948966 - ((m22 > 0.0) ? global::System.Math.Acos((0.0 - m21) / length) : (0.0 - global::System.Math.Acos(m21 / length)));
			scaleValue.X = (float)(determinant / length);
			scaleValue.Y = (float)length;
			shearValue.X = 0f;
			shearValue.Y = (float)global::System.Math.Atan((m11 * m21 + m12 * m22) / (length * length));
		}
		SetRotation(angle);
		SetScale(scaleValue);
		SetShear(shearValue);
		SetTranslation(translationValue);
		// Must run before UpdateIsIdentity, which reads the normalized array built here.
		UpdateNormalizedMatrix();
		UpdateIsIdentity();
		UpdateMagnitude();
	}

	private void UpdateMagnitude()
	{
		SetMagnitude(TextLayoutMetrics.ComputeScale(matrix));
	}

	private void UpdateIsIdentity()
	{
		double[] array = GetNormalizedMatrix();
		SetIsIdentity(!(Math.Abs(array[0] - 1.0) < 0.0001) || !(Math.Abs(array[1]) < 0.0001) || !(Math.Abs(array[2]) < 0.0001) || !(Math.Abs(array[3] - 1.0) < 0.0001));
	}

	private void UpdateNormalizedMatrix()
	{
		double[] array = new double[6];
		float factor = TextLayoutMetrics.ComputeScale(matrix);
		for (int i = 0; i < 4; i++)
		{
			// Only the four linear entries are divided by the scale factor; results within 0.0001
			// of 1 snap to exactly 1.
			array[i] = matrix[i] / (double)factor;
			if (global::System.Math.Abs(array[i] - 1.0) < 0.0001)
			{
				array[i] = 1.0;
			}
		}
		array[4] = matrix[4];
		array[5] = matrix[5];
		SetNormalizedMatrix(array);
	}
}
