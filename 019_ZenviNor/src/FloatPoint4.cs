/*
 * Holds two floats and supplies them as options by shearing a new AffineMatrix8 by x and y.
 */
using System.Runtime.CompilerServices;

internal sealed class FloatPoint4 : OptionProvider
{
	private float x;

	private float y;

	public FloatPoint4(float x, float y)
	{
		this.x = x;
		this.y = y;
	}

	/// <summary>
	/// A new matrix is built on each call, so values set later apply to the next call.
	/// </summary>
	[SpecialName]
	internal override AffineMatrix8 GetOptions()
	{
		AffineMatrix8 matrix = new AffineMatrix8();
		matrix.Shear(GetX(), GetY());
		return matrix;
	}

	public float GetX()
	{
		return x;
	}

	public void SetX(float value)
	{
		x = value;
	}

	public float GetY()
	{
		return y;
	}

	public void SetY(float value)
	{
		y = value;
	}
}
