/*
 * Exposes the fill settings of a chart item (colors, fill kind, transparency and a flag) on top of
 * a fill holder that is created only when first needed. GetFormat first calls Refresh and then
 * builds the holder through GetCache, so every color accessor clears the tag's state and may
 * allocate the holder. GetStyleObject only looks at the holder and returns null when no fill data
 * exists. Most setters mark bit 16 on the owner's change tracker. CopyFrom and Matches go through
 * GetStyleObject, so "no fill data" is kept and compared as a state of its own.
 */
using System;
using System.Drawing;

internal class CellFormat8
{
	[Tracked]
	private ChartItem chartItem;
	internal byte[] data;
	[Tracked]
	internal object tag;
	private bool flagged;
	internal IFillOwner cache;
	private Color automaticColor = Color.Empty;

	internal CellFormat8(ChartItem owner, object tag)
	{
		chartItem = owner;
		this.tag = tag;
	}

	internal ChartItem GetOwner()
	{
		return chartItem;
	}

	internal bool IsSpecialType()
	{
		FillFormatCore format = GetStyleObject();
		return format != null && (format.GetFillType() == FillKind2.Pattern || format.GetFillType() == FillKind2.Texture || format.GetFillType() == FillKind2.Gradient);
	}

	/// <summary>
	/// For an ObjectStateHolder tag, calls Disable with null. For a CellStyle2 tag, clears the
	/// image, and also the image data when the workbook's ReleaseImageData setting is on. A null
	/// tag or any other tag type is left as it is.
	/// </summary>
	internal void Refresh()
	{
		if (tag == null)
			return;
		if (tag is ObjectStateHolder)
		{
			((ObjectStateHolder)tag).Disable(null);
			return;
		}
		if (tag is CellStyle2)
		{
			((CellStyle2)tag).SetImage(null);
			if (GetOwner().GetChart().Sheet.GetWorkbook().GetSettings().ReleaseImageData)
				((CellStyle2)tag).SetImageData(null);
		}
	}

	internal void Update()
	{
		Refresh();
	}

	public Color GetFontColor()
	{
		// Pattern fills return the pattern fore color and solid fills the solid fore color. Every
		// other kind returns Color.Empty.
		if (GetFormat().GetFillType() == FillKind2.Pattern)
			return GetFormat().GetPatternFill().GetForeColor();
		if (GetFormat().GetFillType() == FillKind2.Solid)
			return GetFormat().GetSolidFill().GetForeColor();
		return Color.Empty;
	}

	public void SetFontColor(Color color)
	{
		// SetKind(Custom) turns an Automatic or None fill into Solid, so the branches below
		// usually apply. A gradient or texture fill matches neither branch and keeps its colors.
		SetKind(AccessKind.Custom);
		if (GetFormat().GetFillType() == FillKind2.Pattern)
			GetFormat().GetPatternFill().SetForeColor(color);
		else if (GetFormat().GetFillType() == FillKind2.Solid)
			GetFormat().GetSolidFill().SetColor(color);
		Refresh();
	}

	internal CellColor GetFontSettings()
	{
		if (GetFormat().GetFillType() == FillKind2.Solid)
			return GetFormat().GetSolidFill().ForeCellColor;
		if (GetFormat().GetFillType() == FillKind2.Pattern)
			return GetFormat().GetPatternFill().ForeCellColor;
		return null;
	}

	public Color GetFillColor()
	{
		// For Automatic fills, returns the value stored by SetAutomaticFillColor rather than
		// anything read from the fill.
		if (GetFormat().GetFillType() == FillKind2.Automatic)
			return automaticColor;
		if (GetFormat().GetFillType() == FillKind2.Solid)
			return GetFormat().GetSolidFill().GetColor();
		if (GetFormat().GetFillType() == FillKind2.Pattern)
			return GetFormat().GetPatternFill().GetBackColor();
		return Color.Empty;
	}

	public void SetFillColor(Color color)
	{
		chartItem.ChangeTracker.Mark(16);
		SetKind(AccessKind.Custom);
		if (GetFormat().GetFillType() == FillKind2.Solid)
			GetFormat().GetSolidFill().SetBackColor(color);
		else if (GetFormat().GetFillType() == FillKind2.Pattern)
			GetFormat().GetPatternFill().SetBackColor(color);
		Refresh();
	}

	internal void SetAutomaticFillColor(Color color)
	{
		// The color is stored only while the fill kind is Automatic. Otherwise the call does
		// nothing.
		if (GetFormat().GetFillType() == FillKind2.Automatic)
			automaticColor = color;
	}

	internal CellColor GetPattern()
	{
		if (GetFormat().GetFillType() == FillKind2.Solid)
			return GetFormat().GetSolidFill().BackCellColor;
		if (GetFormat().GetFillType() == FillKind2.Pattern)
			return GetFormat().GetPatternFill().BackCellColor;
		return null;
	}

	public AccessKind GetKind()
	{
		// Solid, pattern, gradient, texture and any other kind all report as Custom.
		if (GetFormat().GetFillType() == FillKind2.Automatic)
			return AccessKind.Automatic;
		if (GetFormat().GetFillType() == FillKind2.None)
			return AccessKind.None;
		return AccessKind.Custom;
	}

	public void SetKind(AccessKind kind)
	{
		chartItem.ChangeTracker.Mark(16);
		if (kind == AccessKind.Automatic)
		{
			GetFormat().SetFillType(FillKind2.Automatic);
		}
		else if (kind == AccessKind.None)
		{
			GetFormat().SetFillType(FillKind2.None);
		}
		else if (kind == AccessKind.Custom)
		{
			// Custom switches to Solid only when there is no real fill. An existing pattern or
			// gradient is kept.
			if (GetFormat().GetFillType() == FillKind2.Automatic || GetFormat().GetFillType() == FillKind2.None)
				GetFormat().SetFillType(FillKind2.Solid);
		}
		Refresh();
	}

	public bool IsFlagged()
	{
		return flagged;
	}

	public void SetFlagged(bool value)
	{
		chartItem.ChangeTracker.Mark(16);
		flagged = value;
	}

	internal IFillOwner GetCache()
	{
		// Created on first use with this object as its owner, then reused.
		if (cache == null)
			cache = new IFillOwner(chartItem.GetSheet().GetWorkbook(), this);
		return cache;
	}

	public FillFormatCore GetFormat()
	{
		Refresh();
		return GetCache().GetFill();
	}

	internal int GetAlpha()
	{
		// Returns 100 when no fill data exists, and does so without creating the holder.
		int alpha = 100;
		if (GetStyleObject() != null)
			return GetCache().GetFill().GetOpacity();
		return alpha;
	}

	internal void SetAlpha(int alpha)
	{
		GetCache().GetFill().SetOpacity(alpha);
	}

	public double GetRatio()
	{
		int full = 100;
		// Example: an alpha of 75 gives (100 - 75) / 100 = 0.25. With no fill data the alpha is
		// 100, so the result is 0.
		return Math.Round((full - GetAlpha()) / 100d, 2);
	}

	public void SetRatio(double ratio)
	{
		// Values outside 0 to 1 throw before the change tracker is marked.
		if (ratio < 0d || ratio > 1d)
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187711082));
		chartItem.ChangeTracker.Mark(16);
		GetCache().GetFill().SetTransparencyFraction(ratio);
	}

	internal FillFormatCore GetStyleObject()
	{
		// Returns null when the holder was never created or holds no FillData. It never creates
		// the holder.
		if (cache == null || cache.FillData == null)
			return null;
		return cache.GetFill();
	}

	internal void CopyFrom(CellFormat8 source, CopyContext context)
	{
		flagged = source.flagged;
		automaticColor = source.automaticColor;
		// If the source has no fill data, this drops its own holder so that it also reads as
		// having no fill.
		if (source.GetStyleObject() == null)
		{
			cache = null;
			return;
		}
		GetCache().CopyFrom(source.GetCache(), context);
	}

	internal bool Matches(CellFormat8 other, ComparisonOptions options)
	{
		if (flagged != other.flagged)
			return false;
		FillFormatCore otherFill = other.GetStyleObject();
		FillFormatCore thisFill = GetStyleObject();
		// Both fills missing counts as equal, and exactly one missing counts as unequal. When both
		// are present, MatchesFill decides using the options. The flag is checked first.
		if (otherFill != null || thisFill != null)
		{
			if (thisFill != null && otherFill != null)
			{
				if (!thisFill.MatchesFill(otherFill, options))
					return false;
			}
			else
			{
				return false;
			}
		}
		return true;
	}

	internal bool MatchesBasic(CellFormat8 other)
	{
		FillFormatCore otherFill = other.GetStyleObject();
		FillFormatCore thisFill = GetStyleObject();
		// Same null rules as Matches, but the flag is ignored and MatchesFillBasic is used.
		if (otherFill != null || thisFill != null)
		{
			if (thisFill != null && otherFill != null)
			{
				if (!thisFill.MatchesFillBasic(otherFill))
					return false;
			}
			else
			{
				return false;
			}
		}
		return true;
	}

	internal bool ApplyFillAlpha(int value)
	{
		// The value is reduced modulo 6, so 8 becomes 2; a negative value stays negative in C#.
		// Returns true when there is no fill, and false only when SetFillAlphaValue rejects the
		// value.
		value %= 6;
		FillFormatCore format = GetStyleObject();
		if (format != null)
		{
			if (!format.SetFillAlphaValue(value))
				return false;
		}
		return true;
	}
}
