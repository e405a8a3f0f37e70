/*
 * Shape element with a scale and an enabled flag. It reaches the visitor only while IsEnabled()
 * returns true, and its shape is a square of side scale at its bounds' point.
 */
using System;

[Serializable]
internal class ScaledItem2 : ShapeElement
{
	private bool enabled;

	private float scale;

	public ScaledItem2(Vector3D2 position, string name, float scale) : base(position, name)
	{
		this.scale = scale;
	}

	internal override void Visit(VisualNode visitor)
	{
		if (this.IsEnabled())
		{
			visitor.VisitTbs(this);
		}
	}

	public bool IsEnabled2()
	{
		return this.enabled;
	}

	public void SetEnabled3(bool value)
	{
		this.enabled = value;
	}

	public float GetScale()
	{
		return this.scale;
	}

	public void SetScale(float value)
	{
		this.scale = value;
	}

	public override FloatRect BuildShape()
	{
		// E.g. scale 2.5 gives a 2.5 by 2.5 rectangle anchored at the bounds point.
		return new FloatRect(this.GetBounds().ToPointF(), new FloatPoint(this.GetScale(), this.GetScale()));
	}
}
