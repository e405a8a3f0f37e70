/*
 * Models an EmfCreatePen record that holds a pen colour value and a PenObject, with value equality
 * and hashing built on the base record plus both fields.
 */
using System;

internal sealed class CreatePenRecord : CacheKeyBase
{
	private uint penColor;

	private PenObject brush;

	internal CreatePenRecord(EmfDocument converter, uint colorRef, PenObject wmfBrush)
		: base(converter)
	{
		SetRecordType(EmfRecordType.EmfCreatePen);
		// 8 * 3 + 4 fixes the size at 28, whatever pen is given.
		SetRecordSize(8 * 3 + 4);
		penColor = colorRef;
		brush = wmfBrush;
	}

	internal uint GetPenColor()
	{
		return this.penColor;
	}

	internal void SetPenColor(uint value)
	{
		this.penColor = value;
	}

	internal PenObject GetBrush()
	{
		return this.brush;
	}

	internal void SetBrush(PenObject value)
	{
		this.brush = value;
	}

	public override string ToString()
	{
		string format = ResourceStrings2.GetString(-923737679);
		return string.Format(format, base.ToString(), GetPenColor(), GetBrush());
	}

	protected bool ContentEquals(CreatePenRecord other)
	{
		if (RecordEquals(other))
		{
			if (penColor == other.penColor)
			{
				// object.Equals treats two null brushes as equal, matching the zero hash below.
				return object.Equals(brush, other.brush);
			}
			return false;
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (ReferenceEquals(this, obj))
		{
			return true;
		}
		// Exact type match rejects other record types even if they share the base class.
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return ContentEquals((CreatePenRecord)obj);
	}

	public override int GetHashCode()
	{
		int result = (base.GetHashCode() * 397 ^ (int)this.penColor) * 397;
		// A null brush contributes 0 instead of throwing.
		return result ^ (this.brush != null ? this.brush.GetHashCode() : 0);
	}
}
