/*
 * Sizes text lines from a width table, which the constructor widens to match text containing CR or
 * LF characters. The scaled width is placed on the horizontal or the vertical axis.
 */
using System;
using SelneNo;

internal sealed partial class LineBreakSizeCalculator : SizeCalculatorBase
{
	protected override WidthTable GetWidthTable()
	{
		return adjustedWidths ?? base.GetWidthTable();
	}

	protected override SizeF ComputeLineSize(int index, TextOptions options)
	{
		float scale = TransformHelper.GetScaleX(Transform);
		float inverseScale = 1f / scale;
		float size = GetWidthTable().GetWidth(index) * inverseScale;
		SizeF result = default(SizeF);
		if (scale == Transform.M11)
		{
			result.Width = size;
		}
		else
		{
			result.Height = size;
		}
		return result;
	}

	public LineBreakSizeCalculator(TextStyle style)
		: base(style)
	{
		BuildWidthTable();
	}

	/// <summary>
	/// Inserts a zero-width entry at each CR or LF so that indices follow the text: "ab\ncd" with
	/// four widths gives [w0, w1, 0, w2, w3]. A break count other than the length surplus throws.
	/// </summary>
	private void BuildWidthTable()
	{
		string text = GetText();
		// GetWidthTable still returns the base table here, because adjustedWidths is not yet set.
		WidthTable widths = GetWidthTable();
		if (text.Length <= widths.Length)
		{
			return;
		}
		float[] array = new float[text.Length];
		int expectedBreaks = text.Length - widths.Length;
		int breakCount = 0;
		for (int i = 0; i < text.Length; i++)
		{
			if (IsLineBreak(text[i]))
			{
				array[i] = 0f;
				breakCount++;
			}
			else
			{
				array[i] = widths.GetWidth(i - breakCount);
			}
		}
		if (expectedBreaks != breakCount)
		{
			throw new ArgumentOutOfRangeException(NameLookup.GetString(342849710));
		}
		adjustedWidths = new WidthTable(array);
	}

	private static bool IsLineBreak(int character)
	{
		return character == 10 || character == 13;
	}
}
