/*
 * Holds two pairs of horizontal and vertical scales, plus flags and an opacity that starts at 1.
 * ApplyMatrix scales both pairs by a matrix's diagonal. ComputeMargin derives an odd whole number
 * from the second pair. Clone copies all six values into a new instance.
 */
using System;
using System.Drawing.Drawing2D;
internal sealed class TransformState3 : FilterPrimitive, ICloneable
{
	private float horizontalScaleA;
	private float verticalScaleA;
	private float horizontalScaleB;
	private float verticalScaleB;
	private int flags;
	private float opacity = 1f;
	public TransformState3()
	{
	}
	public float GetHorizontalScaleA()
	{
		return horizontalScaleA;
	}
	public void SetHorizontalScaleA(float value)
	{
		horizontalScaleA = value;
	}
	public float GetVerticalScaleA()
	{
		return verticalScaleA;
	}
	public void SetVerticalScaleA(float value)
	{
		verticalScaleA = value;
	}
	public float GetHorizontalScaleB()
	{
		return horizontalScaleB;
	}
	public void SetHorizontalScaleB(float value)
	{
		horizontalScaleB = value;
	}
	public float GetVerticalScaleB()
	{
		return verticalScaleB;
	}
	public void SetVerticalScaleB(float value)
	{
		verticalScaleB = value;
	}
	public int GetFlags()
	{
		return flags;
	}
	public void SetFlags(int value)
	{
		flags = value;
	}
	public float GetOpacity()
	{
		return opacity;
	}
	public void SetOpacity(float value)
	{
		opacity = value;
	}
	public int ComputeMargin()
	{
		float num = 3f;
		// Triples the larger second-pair scale, rounds up, doubles and adds one. For example,
		// scales 1.5 and 0.4 give 2 * 5 + 1 = 11.
		return (int)(2.0 * Math.Ceiling(num * Math.Max(GetHorizontalScaleB(), GetVerticalScaleB())) + 1.0);
	}
	/// <summary>
	/// Elements[0] and Elements[3] are the matrix's M11 and M22, so any rotation, shear or
	/// translation is ignored.
	/// </summary>
	public void ApplyMatrix(Matrix matrix)
	{
		SetHorizontalScaleA(GetHorizontalScaleA() * matrix.Elements[0]);
		SetVerticalScaleA(GetVerticalScaleA() * matrix.Elements[3]);
		SetHorizontalScaleB(GetHorizontalScaleB() * matrix.Elements[0]);
		SetVerticalScaleB(GetVerticalScaleB() * matrix.Elements[3]);
	}
	public object Clone()
	{
		TransformState3 clone = new TransformState3();
		clone.SetHorizontalScaleA(GetHorizontalScaleA());
		clone.SetVerticalScaleA(GetVerticalScaleA());
		clone.SetFlags(GetFlags());
		clone.SetOpacity(GetOpacity());
		clone.SetHorizontalScaleB(GetHorizontalScaleB());
		clone.SetVerticalScaleB(GetVerticalScaleB());
		return clone;
	}
}
