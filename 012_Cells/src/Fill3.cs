/*
 * Wraps a CellColor together with its owning workbook and exposes it in several forms: enabled and
 * mode, a theme brush with tint, an indexed value shifted by eight, an RGB color, and alpha as a
 * percent or a fraction. The workbook is used to resolve colors and decides how CopyFrom transfers
 * them. ApplyGradientOffset rewrites the luminance modifiers in the color's property list.
 */
using System;
using System.Drawing;

internal sealed class Fill3 {
	/// <summary>
	/// Passed to CellColor.GetColor to resolve a color and compared by reference in CopyFrom.
	/// </summary>
	[TrackedAttribute]
	private Workbook workbook;

	internal CellColor Values;

	internal Fill3(Workbook workbook)
	{
		this.workbook = workbook;
		Values = new CellColor(false);
	}

	internal Fill3(Workbook workbook, CellColor values)
	{
		this.workbook = workbook;
		Values = values;
	}

	public bool GetEnabled()
	{
		return Values.GetEnabled();
	}

	public void SetEnabled(bool value)
	{
		Values.SetEnabled(value);
	}

	public ColorModel GetMode()
	{
		return Values.GetMode();
	}

	/// <summary>
	/// True for both None and Automatic modes.
	/// </summary>
	internal bool IsNone()
	{
		if (GetMode() != ColorModel.None)
		{
			return GetMode() == ColorModel.Automatic;
		}
		return true;
	}

	public BrushValue GetSolidBrush()
	{
		if (GetMode() == ColorModel.Theme)
		{
			ColorIndex2 colorIndex = ColorConverter.ToColorIndex(Values.GetIndex());
			double tint = Values.GetTint();
			return new BrushValue(colorIndex, tint);
		}
		// Non-theme modes yield the default index with zero tint.
		return new BrushValue(default(ColorIndex2), 0.0);
	}

	public void SetSolidBrush(BrushValue brush)
	{
		Values.SetValue(ColorModel.Theme, ColorConverter.ToIndex(brush.GetColorIndex()));
		Values.SetTint(brush.GetTint());
	}

	public int GetOffset()
	{
		// For example, index 10 gives offset 2, and SetOffset(2) stores Indexed 10.
		return Values.GetIndex() - 8;
	}

	public void SetOffset(int offset)
	{
		Values.SetValue(ColorModel.Indexed, offset + 8);
	}

	internal int GetIndex()
	{
		return Values.GetIndex();
	}

	internal void SetIndex(int index)
	{
		Values.SetValue(ColorModel.Indexed, index);
	}

	public Color GetColor()
	{
		// Only GetColor, SetColor and GetAlphaPercent check for a null Values. SetColor creates an
		// enabled one; the other members expect Values to be set.
		if (Values == null)
		{
			return Color.Empty;
		}
		return Values.GetColor(workbook);
	}

	public void SetColor(Color color)
	{
		if (Values == null)
		{
			Values = new CellColor(true);
		}
		Values.SetValue(ColorModel.Rgb, color.ToArgb());
	}

	public int GetColorArgb()
	{
		return GetColor().ToArgb();
	}

	public void SetColorArgb(int argb)
	{
		SetColor(Color.FromArgb(argb));
	}

	internal void CopyFrom(Fill3 source, CopyContext context)
	{
		// Across different workbooks, unless the context reports the same source, the color is
		// resolved against the source workbook and stored as RGB. Otherwise the raw values are
		// copied.
		if ((object)workbook != (object)source.workbook && !context.IsSameSource())
		{
			SetColor(source.GetColor());
		}
		else
		{
			Values.CopyFrom(source.Values);
		}
	}

	internal int GetAlphaPercent()
	{
		if (Values == null)
		{
			// A missing color counts as fully opaque.
			return 100;
		}
		return (int)UnitConverter3.AlphaToPercent(Values.GetAlpha());
	}

	internal void SetAlphaPercent(int percent)
	{
		Values.SetAlpha(UnitConverter3.PercentToAlpha(percent));
	}

	public double GetAlphaFraction()
	{
		int num = 100;
		// The result is transparency: 75 percent alpha gives 0.25. SetAlphaFraction(0.25) computes
		// 0.75 * 100 + 0.5 = 75.5 and truncates it back to 75.
		return Math.Round((double)(num - GetAlphaPercent()) / 100.0, 2);
	}

	public void SetAlphaFraction(double fraction)
	{
		SetAlphaPercent((int)((1.0 - fraction) * 100.0 + 0.5));
	}

	public void SetWeight(double weight)
	{
		Values.SetWeight(weight);
	}

	internal void ApplyGradientOffset(double offset)
	{
		PropertyList2 properties = Values.GetProperties();
		for (int i = 0; i < properties.Count; i++)
		{
			PropertyItem item = properties[i];
			if (item.Key == SettingKey.Tint || item.Key == SettingKey.Shade || item.Key == SettingKey.LumMod || item.Key == SettingKey.LumOff || item.Key == SettingKey.Alpha || item.Key == SettingKey.None)
			{
				// The decrement keeps the loop from skipping the item that moves into the removed
				// slot.
				properties.RemoveAt(i--);
			}
		}
		// After the removal a zero offset leaves no modifiers. An offset of 0.2 gives LumMod 80000
		// and LumOff 20000. An offset of -0.3 gives only LumMod 70000. The int casts truncate.
		if (offset != 0.0)
		{
			if (offset > 0.0)
			{
				properties.Add(SettingKey.LumMod, 100000 - (int)(offset * 100000.0));
				properties.Add(SettingKey.LumOff, (int)(offset * 100000.0));
			}
			else
			{
				properties.Add(SettingKey.LumMod, 100000 - (int)(Math.Abs(offset) * 100000.0));
			}
		}
	}
}
