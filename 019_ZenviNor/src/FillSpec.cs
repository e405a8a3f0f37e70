/*
 * Holds a fill description made of a style, a stroke unit, an opacity and a transform. Equality
 * covers all four, and the size figure is derived from the transform.
 */
using System;

internal sealed class FillSpec : ChangeNotifier3
{
	private PenDataFlags fillStyle;

	private MeasurementUnit stroke;

	private float opacity;

	private StyleRecord2 transform;

	internal PenDataFlags GetFillStyle()
	{
		return this.fillStyle;
	}

	internal void SetFillStyle(PenDataFlags value)
	{
		this.fillStyle = value;
	}

	internal MeasurementUnit GetStroke()
	{
		return this.stroke;
	}

	internal void SetStroke(MeasurementUnit value)
	{
		this.stroke = value;
	}

	internal float GetOpacity()
	{
		return this.opacity;
	}

	internal void SetOpacity(float value)
	{
		this.opacity = value;
	}

	internal StyleRecord2 GetTransform()
	{
		return this.transform;
	}

	internal void SetTransform(StyleRecord2 value)
	{
		this.transform = value;
	}

	public override string ToString()
	{
		// The format text comes from a resource lookup, and the four fields fill its placeholders
		// in this order.
		return string.Format(ResourceStrings2.GetString(-923733615), new object[4]
		{
			this.fillStyle,
			((object)this.stroke),
			this.opacity,
			this.transform
		});
	}

	protected bool MatchesFields(FillSpec other)
	{
		if (this.fillStyle == other.fillStyle && this.stroke == other.stroke && object.Equals((object)this.transform, (object)other.transform))
		{
			// float.Equals is used rather than ==, so two NaN opacities count as equal.
			return this.opacity.Equals(other.opacity);
		}
		return false;
	}

	public override bool Equals(object value)
	{
		if (value == null)
		{
			return false;
		}
		if (this == value)
		{
			return true;
		}
		if (value.GetType() != this.GetType())
		{
			return false;
		}
		return this.MatchesFields((FillSpec)value);
	}

	public override int GetHashCode()
	{
		return ((((((int)this.fillStyle * 397) ^ (int)this.stroke) * 397) ^ ((this.transform == null) ? 0 : this.transform.GetHashCode())) * 397) ^ this.opacity.GetHashCode();
	}

	internal override int GetKind()
	{
		// This dereferences the transform, so a transform must be set first. The result is 12 plus
		// the byte size the transform reports for the current fill style.
		return 12 + this.GetTransform().GetByteSize(this.GetFillStyle());
	}
}
