/*
 * Serializable skew transform that stores horizontal and vertical skew angles in degrees and
 * builds the matching GDI+ shear matrix.
 */
using System;
using System.Drawing.Drawing2D;

[Configuration(FormatKind.Binary)]
internal sealed class SkewTransform : TransformBase3
{
	[Serialized]
	private float skewX;

	[Serialized]
	private float skewY;

	[DefaultConstructor]
	private SkewTransform()
	{
	}

	public SkewTransform(float skewX, float skewY)
	{
		SetSkewX(skewX);
		SetSkewY(skewY);
	}

	internal override Matrix BuildShearMatrix()
	{
		Matrix matrix = new Matrix();
		// Angles become shear factors via tan(degrees × π / 180); 45 gives a factor of 1, and 0
		// gives no shear.
		matrix.Shear((float)Math.Tan((double)(GetSkewX() / 180f) * Math.PI), (float)Math.Tan((double)(GetSkewY() / 180f) * Math.PI));
		return matrix;
	}

	public float GetSkewX()
	{
		return skewX;
	}

	public void SetSkewX(float value)
	{
		skewX = value;
	}

	public float GetSkewY()
	{
		return skewY;
	}

	public void SetSkewY(float value)
	{
		skewY = value;
	}
}
