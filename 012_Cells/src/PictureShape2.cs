/*
 * Spinner-kind shape that stores its value, minimum, maximum and step sizes as ushorts, which
 * CheckRange limits to 0..30000. SetMinimum and SetMaximum reject a bound that crosses the other
 * one and pull Value inside the new bound. SetValue clamps its input and mirrors the result into a
 * linked cell when one exists.
 */
using System;

internal sealed class PictureShape2 : CellData
{
	internal ushort Value;

	internal ushort Minimum;

	internal ushort Maximum;

	internal ushort SmallChange;

	internal ushort LargeChange;

	private bool snapping;

	internal int StyleFlags = 15;

	internal PictureShape2(ShapeCollection2 shapes)
		: base(shapes, ShapeKind4.Spinner, shapes)
	{
		Value = 0;
		Minimum = 0;
		Maximum = 30000;
		SmallChange = 1;
		LargeChange = 10;
		SetEffectEnabled(true);
	}

	public int GetValue()
	{
		return Value;
	}

	/// <summary>
	/// The value is clamped into [Minimum, Maximum]. With bounds 5 and 20, SetValue(25) stores 20
	/// and writes 21 to the linked cell.
	/// </summary>
	public void SetValue(int value)
	{
		CheckRange(value);
		if (value < Minimum)
		{
			Value = Minimum;
		}
		else if (value > Maximum)
		{
			Value = Maximum;
		}
		else
		{
			Value = (ushort)value;
		}
		// GetImageRecord(true) can return null, and then only the field changes.
		CellEditor editor = GetImageRecord(true);
		if (editor != null)
		{
			if (value >= 0)
			{
				editor.SetInteger(Value + 1);
			}
			else
			{
				editor.SetText(null);
			}
		}
	}

	/// <summary>
	/// This skips the checks and the clamping. The cast keeps only the low 16 bits, so 70000
	/// becomes 4464.
	/// </summary>
	internal void SetValueUnchecked(int value)
	{
		Value = (ushort)value;
	}

	public int GetMinimum()
	{
		return Minimum;
	}

	/// <summary>
	/// With Maximum 100, SetMinimum(150) throws. SetMinimum(40) while Value is 10 raises Value to
	/// 40.
	/// </summary>
	public void SetMinimum(int value)
	{
		CheckRange(value);
		if (value > Maximum)
		{
			throw new ArgumentException(StringPool.Lookup(-187703445));
		}
		Minimum = (ushort)value;
		if (Value < value)
		{
			Value = (ushort)value;
		}
	}

	public int GetMaximum()
	{
		return Maximum;
	}

	public void SetMaximum(int value)
	{
		CheckRange(value);
		if (value < Minimum)
		{
			throw new ArgumentException(StringPool.Lookup(-187703445));
		}
		Maximum = (ushort)value;
		if (Value > value)
		{
			Value = (ushort)value;
		}
	}

	public int GetSmallChange()
	{
		return SmallChange;
	}

	public void SetSmallChange(int value)
	{
		CheckRange(value);
		SmallChange = (ushort)value;
	}

	internal int GetLargeChange()
	{
		return LargeChange;
	}

	internal void SetLargeChange(int value)
	{
		CheckRange(value);
		LargeChange = (ushort)value;
	}

	/// <summary>
	/// Both ends are inclusive, which also keeps every later ushort cast lossless.
	/// </summary>
	private void CheckRange(int value)
	{
		if (value < 0 || value > 30000)
		{
			throw new ArgumentException(StringPool.Lookup(-187703492));
		}
	}

	public bool IsActive()
	{
		return IsEffectEnabled();
	}

	public void SetEnabled(bool enabled)
	{
		SetEffectEnabled(enabled);
	}

	public bool GetSnapping()
	{
		return snapping;
	}

	public void SetSnapping(bool value)
	{
		snapping = value;
	}

	internal void CopyFrom(PictureShape2 source, CopyContext context)
	{
		StyleFlags = source.StyleFlags;
		snapping = source.snapping;
		Minimum = source.Minimum;
		Maximum = source.Maximum;
		LargeChange = source.LargeChange;
		SmallChange = source.SmallChange;
		Value = source.Value;
		base.CopyFrom(source, context);
	}
}
