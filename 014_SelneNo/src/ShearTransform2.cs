/*
 * Holds two shear factors, serialized to JSON only through the fields marked JsonProperty. It
 * builds a new Matrix applying them on each call, so the setters affect only matrices built later.
 */
using System.Drawing.Drawing2D;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class ShearTransform2 : TransformBase
{
	[JsonProperty]
	private float shearX;

	[JsonProperty]
	private float shearY;

	public ShearTransform2(float x, float y)
	{
		shearX = x;
		shearY = y;
	}

	internal override Matrix __ncf1ffad7c7cde0edaa8ba6a1()
	{
		Matrix matrix = new Matrix();
		matrix.Shear(GetShearX(), GetShearY());
		return matrix;
	}

	public float GetShearX()
	{
		return shearX;
	}

	public void SetShearX(float value)
	{
		shearX = value;
	}

	public float GetShearY()
	{
		return shearY;
	}

	public void SetShearY(float value)
	{
		shearY = value;
	}
}
