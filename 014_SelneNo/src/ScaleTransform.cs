/*
 * Stores two scale factors as opt-in JSON fields and builds a System.Drawing Matrix that scales by
 * them on request. The setters accept any float, including zero.
 */
using Newtonsoft.Json;
using System.Drawing.Drawing2D;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class ScaleTransform : TransformBase
{
	[JsonProperty]
	private float scaleX;

	[JsonProperty]
	private float scaleY;

	internal override Matrix __ncf1ffad7c7cde0edaa8ba6a1()
	{
		// Each call returns a new IDisposable Matrix that the caller owns.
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

	public ScaleTransform(float x, float y)
	{
		scaleX = x;
		scaleY = y;
	}
}
