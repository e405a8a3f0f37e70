/*
 * Gives per-character widths or heights by dividing values from a scale lookup by the transform's
 * x scale. The constructor calls InsertLineBreakEntries. When the text has more characters than
 * the lookup, it builds adjustedLookup with zero entries at CR and LF positions, and
 * GetFormatLookup then prefers that table over the base one.
 */
using System;
internal sealed partial class HorizontalSizeCalculator : ImageLayoutBase
{
	public HorizontalSizeCalculator(OperandReader2 reader)
		: base(reader)
	{
		this.InsertLineBreakEntries();
	}
	[System.Runtime.CompilerServices.SpecialName]
	protected sealed override ScaleTable GetFormatLookup()
	{
		var calculator = this;
		var lookup = calculator.adjustedLookup;
		if (lookup == null)
		{
			lookup = base.GetFormatLookup();
		}

		return lookup;
	}
	protected sealed override SelneNo.SizeF CalculateSize(int index, SizeContext context)
	{
		SelneNo.SizeF result;
		result = new SelneNo.SizeF();
		var scale = TransformHelper.GetScaleX(this.Transform);
		var inverseScale = 1F / scale;
		var size = this.GetFormatLookup().GetValue(index) * inverseScale;
		// When the x scale equals M11, the value is a width. Otherwise it is stored as a height.
		if (scale == this.Transform.M11)
		{
			result.Width = size;
		}
		else
		{
			result.Height = size;
		}

		return result;
	}
	private void InsertLineBreakEntries()
	{
		int i;
		var text = this.GetText();
		int breaks;
		var lookup = this.GetFormatLookup();
		if (text.Length <= lookup.Length)
		{
			return;
		}

		var values = new float[text.Length];
		var missing = text.Length - lookup.Length;
		breaks = 0;
		for (i = 0; i < text.Length; i++)
		{
			// For example, "ab\ncd" with a four-entry lookup gives v0, v1, 0, v2, v3.
			if (IsLineBreak((int)text[i]))
			{
				values[i] = 0F;
				breaks++;
			}
			else
			{
				values[i] = lookup.GetValue(i - breaks);
			}
		}

		// Throws unless the extra characters are exactly the line breaks.
		if (missing != breaks)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings.GetString(37388926));
		}

		this.adjustedLookup = new ScaleTable(values);
	}
	private static bool IsLineBreak(int value)
	{
		return value == 10 || value == 13;
	}
}
