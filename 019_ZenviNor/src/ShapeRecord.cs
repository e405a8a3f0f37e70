/*
 * Holds a label, scale, source unit, style target, start and length on top of a handle, with value
 * equality over these fields. Build turns them into a font, using the label as family name, the
 * scale as size, the target as style and the source as unit.
 */
using System;

internal sealed class ShapeRecord : HandleHolder3
{
	private float scale;

	private MeasurementUnit source;

	private FontStyles2 target;

	private uint start;

	private uint length;

	private string label;

	internal string GetLabel()
	{
		return label;
	}

	internal void SetLabel(string value)
	{
		label = value;
	}

	internal uint GetLength()
	{
		return length;
	}

	internal void SetLength(uint value)
	{
		length = value;
	}

	internal uint GetStart()
	{
		return start;
	}

	internal void SetStart(uint value)
	{
		start = value;
	}

	internal FontStyles2 GetTarget()
	{
		return target;
	}

	internal void SetTarget(FontStyles2 value)
	{
		target = value;
	}

	internal MeasurementUnit GetSource()
	{
		return source;
	}

	internal void SetSource(MeasurementUnit value)
	{
		source = value;
	}

	internal float GetScale()
	{
		return scale;
	}

	internal void SetScale(float value)
	{
		scale = value;
	}

	protected bool IsEqualTo(ShapeRecord other)
	{
		// Only this class's fields are compared, not the base handle; float Equals also treats two
		// NaN scales as equal, unlike ==.
		if (!scale.Equals(other.scale))
		{
			return false;
		}
		if (source != other.source)
		{
			return false;
		}
		if (target == other.target && start == other.start && length == other.length)
		{
			return string.Equals(label, other.label);
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (object.ReferenceEquals(this, obj))
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return IsEqualTo((ShapeRecord)obj);
	}

	public override int GetHashCode()
	{
		int hash = scale.GetHashCode() * 397;
		hash = (hash ^ (int)source) * 397;
		hash = (hash ^ (int)target) * 397;
		hash = (hash ^ (int)start) * 397;
		hash = (hash ^ (int)length) * 397;
		// A null label hashes as 0, matching string.Equals treating two nulls as equal.
		return hash ^ (label != null ? label.GetHashCode() : 0);
	}

	internal override int GetKind()
	{
		// The kind grows with length: length 3 gives 24 + 6 = 30.
		return 24 + (int)length * 2;
	}

	public override string ToString()
	{
		return string.Format(ResourceStrings2.GetString(-923730904), base.ToString(), scale, source, target, start, length, label);
	}

	internal TextFont Build()
	{
		try
		{
			return FontFactory.CreateFont(GetLabel(), GetScale(), (FontStyle3)GetTarget(), (UnitKind)GetSource());
		}
		catch (Exception)
		{
			// If creating the font from the label fails, the wide preset font's family is used
			// instead, keeping scale, style and unit.
			return FontFactory.CreateFont(FontPresets.CreateWideFont().GetFamily().emuc(), GetScale(), (FontStyle3)GetTarget(), (UnitKind)GetSource());
		}
	}
}
