/*
 * Stores one run of text. Formatting passed to a constructor has only private setters, while
 * layout values such as order, weight, breaks and runs stay settable afterwards.
 */
using Aspose.PSD;
using System;
using System.Collections.Generic;

internal sealed class TextRun
{
	private string text;

	private int id;

	private Font font;

	private Color color;

	private int leading;

	private double angle;

	private StringAlignment alignment;

	private bool underlined;

	private int width;

	private float sizeFactor;

	private double offset;

	private int order;

	private double weight;

	private double scale;

	private int flags;

	private int mode;

	private int[] breaks;

	private double ratio;

	private List<coh> runs;

	/// <summary>
	/// A width of 0 means the width is derived from the font, so size 12 with factor 1.5 gives 18.
	/// Math.Round rounds halves to even, so 12.5 gives 12. The font must not be null in that case.
	/// </summary>
	internal TextRun(string text, int id, Font font, Color color, int leading, double angle, bool underlined, int width, float sizeFactor, double offset, StringAlignment alignment)
	{
		SetText(text);
		SetFont(font);
		SetColor(color);
		SetLeading(leading);
		SetAngle(angle);
		SetId(id);
		SetUnderlined(underlined);
		if (width != 0)
		{
			SetWidth(width);
		}
		else
		{
			SetWidth((int)Math.Round(font.Size * sizeFactor));
		}
		SetSizeFactor(sizeFactor);
		SetOffset(offset);
		SetAlignment(alignment);
	}

	/// <summary>
	/// Copies the formatting of source under a new id and text. Later-set values such as order,
	/// breaks and runs start at their defaults, and a source width of 0 is derived again from the
	/// font.
	/// </summary>
	internal TextRun(TextRun source, int id, string text) : this(text, id, source.GetFont(), source.GetColor(), source.GetLeading(), source.GetAngle(), source.IsUnderlined(), source.GetWidth(), source.GetSizeFactor(), source.GetOffset(), source.GetAlignment())
	{
	}

	internal string GetText()
	{
		return text;
	}

	internal void SetText(string value)
	{
		text = value;
	}

	internal int GetId()
	{
		return id;
	}

	internal void SetId(int value)
	{
		id = value;
	}

	internal Font GetFont()
	{
		return font;
	}

	private void SetFont(Font value)
	{
		font = value;
	}

	internal Color GetColor()
	{
		return color;
	}

	private void SetColor(Color value)
	{
		color = value;
	}

	internal int GetLeading()
	{
		return leading;
	}

	private void SetLeading(int value)
	{
		leading = value;
	}

	internal double GetAngle()
	{
		return angle;
	}

	private void SetAngle(double value)
	{
		angle = value;
	}

	internal StringAlignment GetAlignment()
	{
		return alignment;
	}

	private void SetAlignment(StringAlignment value)
	{
		alignment = value;
	}

	internal bool IsUnderlined()
	{
		return underlined;
	}

	private void SetUnderlined(bool value)
	{
		underlined = value;
	}

	internal int GetWidth()
	{
		return width;
	}

	private void SetWidth(int value)
	{
		width = value;
	}

	internal float GetSizeFactor()
	{
		return sizeFactor;
	}

	private void SetSizeFactor(float value)
	{
		sizeFactor = value;
	}

	/// <summary>
	/// Convert.ToInt32 also rounds halves to even, so size 10 with factor 1.25 gives 12.
	/// </summary>
	internal int ComputePixelSize()
	{
		return Convert.ToInt32(GetFont().Size * GetSizeFactor());
	}

	/// <summary>
	/// Underlined runs ignore the stored width and use the pixel size, which differs from it when
	/// an explicit width was given.
	/// </summary>
	internal int GetEffectiveWidth()
	{
		if (!IsUnderlined())
		{
			return GetWidth();
		}
		return ComputePixelSize();
	}

	internal double GetOffset()
	{
		return offset;
	}

	private void SetOffset(double value)
	{
		offset = value;
	}

	internal int GetOrder()
	{
		return order;
	}

	internal void SetOrder(int value)
	{
		order = value;
	}

	internal double GetWeight()
	{
		return weight;
	}

	internal void SetWeight(double value)
	{
		weight = value;
	}

	internal double GetScale()
	{
		return scale;
	}

	internal void SetScale(double value)
	{
		scale = value;
	}

	internal int GetFlags()
	{
		return flags;
	}

	internal void SetFlags(int value)
	{
		flags = value;
	}

	internal int GetMode()
	{
		return mode;
	}

	internal void SetMode(int value)
	{
		mode = value;
	}

	internal int[] GetBreaks()
	{
		return breaks;
	}

	internal void SetBreaks(int[] value)
	{
		breaks = value;
	}

	internal double GetRatio()
	{
		return ratio;
	}

	internal void SetRatio(double value)
	{
		ratio = value;
	}

	internal List<coh> GetRuns()
	{
		return runs;
	}

	internal void SetRuns(List<coh> value)
	{
		runs = value;
	}
}
