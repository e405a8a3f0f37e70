/*
 * Serializable scale transform with separate X and Y factors; the single-argument constructor uses
 * one factor for both.
 */
using System.Drawing.Drawing2D;

[Configuration(FormatKind.Serializable)]
internal sealed class ScaleTransform : TransformBase3
{
	[Serialized]
	private float scaleX;

	[Serialized]
	private float scaleY;

	[DefaultConstructor]
	private ScaleTransform()
	{
	}

	public ScaleTransform(float scale)
		: this(scale, scale)
	{
	}

	public ScaleTransform(float scaleX, float scaleY)
	{
		this.scaleX = scaleX;
		this.scaleY = scaleY;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override Matrix CreateMatrix()
	{
		Matrix matrix = new Matrix();
		matrix.Scale(GetScaleX(), GetScaleY());
		return matrix;
	}

	public float GetScaleX()
	{
		return scaleX;
	}

	public void SetScaleX(float value)
	{
		scaleX = value;
	}

	public float GetScaleY()
	{
		return scaleY;
	}

	public void SetScaleY(float value)
	{
		scaleY = value;
	}
}
