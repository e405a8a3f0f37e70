/*
 * Holds an angle, a scale and a BoundsSource on top of the shared style-record base.
 */
using System;

internal sealed class StyleRecord : StyleRecordBase
{
	private float archAngle;
	private float sweepAngle;

	private BoundsSource brush;

	internal StyleRecord()
	{
		// Only the parameterless constructor sets the kind; the copying constructor keeps whatever
		// the base copies.
		SetKind(ColorKind.NewArc);
	}

	internal StyleRecord(BoxRecord source)
		: base(source)
	{
	}

	internal bool IsVisible()
	{
		// Visibility is stored as flag 14 in the base record's flags.
		return GetFlag(14);
	}

	internal void IsVisible(bool value)
	{
		SetFlag(14, value);
	}

	public float Angle()
	{
		return archAngle;
	}

	public void Angle(float value)
	{
		// Negative angles gain 360, so -90 becomes 270, but -400 only becomes -40.
		archAngle = value < 0 ? 360 + value : value;
	}

	public float Scale()
	{
		return sweepAngle;
	}

	public void Scale(float value)
	{
		sweepAngle = value;
	}

	public BoundsSource Fill()
	{
		return brush;
	}

	public void Fill(BoundsSource value)
	{
		brush = value;
	}

	protected bool IsEqualTo(StyleRecord other)
	{
		return GetRecordType() == other.GetRecordType()
			&& this.archAngle.Equals(other.archAngle)
			&& this.sweepAngle.Equals(other.sweepAngle)
			&& Equals(this.brush, other.brush);
	}

	public override bool Equals(object obj)
	{
		if (ReferenceEquals(null, obj))
			return false;
		if (ReferenceEquals(this, obj))
			return true;
		// Exact runtime types must match, so a subclass instance never equals a base instance.
		if (obj.GetType() != GetType())
			return false;
		return IsEqualTo((StyleRecord)obj);
	}

	public override int GetHashCode()
	{
		unchecked
		{
			var rc = GetRecordType();
			rc = (rc * 397) ^ archAngle.GetHashCode();
			rc = (rc * 397) ^ sweepAngle.GetHashCode();
			rc = (rc * 397) ^ (brush != null ? brush.GetHashCode() : 0);

			return rc;
		}
	}

	public override string ToString()
	{
		return String.Format(StringTable.Get(2013516036), base.ToString(), archAngle, sweepAngle, brush);
	}

	internal override int ComputeBodyLength()
	{
		// Twelve fixed bytes plus the fill's size; the fill must be set first, or the call throws.
		return 12 + brush.GetByteSize();
	}
}
