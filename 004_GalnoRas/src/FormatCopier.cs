/*
 * Copies chart formatting from one Aspose.Cells line or area object onto another, property by
 * property, assigning each value only when target and source differ. Colors are compared through
 * ColorHelper.ToArgb rather than directly. Area copying sets the fill type first and then
 * dispatches on it to the solid, gradient, texture or pattern copier, so only the sub-fill for the
 * active type is copied. Line copying reuses the gradient copier when the source line uses
 * gradient formatting.
 */
using System;
using Aspose.Cells.Charts;
using Aspose.Cells.Drawing;

internal static class FormatCopier
{
	internal static void CopyLineFormat(Line source, Line target)
	{
		if (target.Style != source.Style)
		{
			target.Style = source.Style;
		}
		if (target.CompoundType != source.CompoundType)
		{
			target.CompoundType = source.CompoundType;
		}
		if (target.DashType != source.DashType)
		{
			target.DashType = source.DashType;
		}
		if (target.CapType != source.CapType)
		{
			target.CapType = source.CapType;
		}
		if (target.JoinType != source.JoinType)
		{
			target.JoinType = source.JoinType;
		}
		if (target.BeginType != source.BeginType)
		{
			target.BeginType = source.BeginType;
		}
		if (target.EndType != source.EndType)
		{
			target.EndType = source.EndType;
		}
		if (target.BeginArrowLength != source.BeginArrowLength)
		{
			target.BeginArrowLength = source.BeginArrowLength;
		}
		if (target.EndArrowLength != source.EndArrowLength)
		{
			target.EndArrowLength = source.EndArrowLength;
		}
		if (target.BeginArrowWidth != source.BeginArrowWidth)
		{
			target.BeginArrowWidth = source.BeginArrowWidth;
		}
		if (target.EndArrowWidth != source.EndArrowWidth)
		{
			target.EndArrowWidth = source.EndArrowWidth;
		}
		if (target.Transparency != source.Transparency)
		{
			target.Transparency = source.Transparency;
		}
		if (target.WeightPt != source.WeightPt)
		{
			target.WeightPt = source.WeightPt;
		}
		if (target.FormattingType != source.FormattingType)
		{
			target.FormattingType = source.FormattingType;
		}
		if (ColorHelper.ToArgb(target.Color) != ColorHelper.ToArgb(source.Color))
		{
			target.Color = source.Color;
		}
		// This check runs after FormattingType has been copied, so the target is already in
		// gradient mode when its stops are rebuilt; other formatting types leave the target's
		// gradient untouched.
		if (source.FormattingType == ChartLineFormattingType.Gradient)
		{
			CopyGradientFill(source.GradientFill, target.GradientFill);
		}
	}

	internal static void CopyAreaFormat(Area source, Area target)
	{
		if (target.InvertIfNegative != source.InvertIfNegative)
		{
			target.InvertIfNegative = source.InvertIfNegative;
		}
		CopyFillFormat(source.FillFormat, target.FillFormat);
	}

	private static void CopyFillFormat(FillFormat source, FillFormat target)
	{
		// The type is copied before the switch so the target's active sub-fill matches the one
		// copied below.
		if (target.FillType != source.FillType)
		{
			target.FillType = source.FillType;
		}
		switch (source.FillType)
		{
			// These types carry no sub-fill settings, so only the type itself is copied.
			case FillType.Automatic:
			case FillType.None:
			case FillType.Group:
				break;
			case FillType.Solid:
				CopySolidFill(source.SolidFill, target.SolidFill);
				break;
			case FillType.Gradient:
				CopyGradientFill(source.GradientFill, target.GradientFill);
				break;
			case FillType.Texture:
				CopyTextureFill(source.TextureFill, target.TextureFill);
				break;
			case FillType.Pattern:
				CopyPatternFill(source.PatternFill, target.PatternFill);
				break;
			// Any fill type not listed throws, so a new FillType value needs its own case here.
			default:
				throw new InvalidOperationException();
		}
	}

	private static void CopySolidFill(SolidFill source, SolidFill target)
	{
		if (ColorHelper.ToArgb(target.Color) != ColorHelper.ToArgb(source.Color))
		{
			target.Color = source.Color;
		}
		if (target.Transparency != source.Transparency)
		{
			target.Transparency = source.Transparency;
		}
	}

	private static void CopyGradientFill(GradientFill source, GradientFill target)
	{
		if (target.Angle != source.Angle)
		{
			target.Angle = source.Angle;
		}
		// Stops are rebuilt rather than merged: clearing first leaves the target with exactly the
		// source's stops in source order, and an empty source leaves none.
		target.GradientStops.Clear();
		foreach (GradientStop stop in source.GradientStops)
		{
			// Transparency becomes a rounded opacity percentage for Add; for example, 0.25 gives
			// round((1.0 - 0.25) * 100) = 75, and 1.0 gives 0.
			int alpha = (int)Math.Round((1.0 - stop.Transparency) * 100.0);
			target.GradientStops.Add(stop.Position, stop.CellsColor, alpha);
		}
	}

	private static void CopyTextureFill(TextureFill source, TextureFill target)
	{
		if (target.Type != source.Type)
		{
			target.Type = source.Type;
		}
		byte[] imageData = source.ImageData;
		// Image bytes are compared by content, so an identical image is not reassigned.
		if (!ArrayComparer.AreEqual(target.ImageData, imageData))
		{
			target.ImageData = imageData;
		}
		if (target.Transparency != source.Transparency)
		{
			target.Transparency = source.Transparency;
		}
		// Both options are cleared first so the target never keeps an option the source lacks;
		// each option the source has is copied into a new object rather than shared with the
		// source.
		target.PicFormatOption = null;
		target.TilePicOption = null;
		if (source.PicFormatOption != null)
		{
			target.PicFormatOption = new PicFormatOption();
			CopyPicFormatOption(source.PicFormatOption, target.PicFormatOption);
		}
		if (source.TilePicOption != null)
		{
			target.TilePicOption = new TilePicOption();
			CopyTilePicOption(source.TilePicOption, target.TilePicOption);
		}
	}

	/// <summary>
	/// Called only on a newly created target, so in practice every field that differs from the new
	/// object's defaults is written.
	/// </summary>
	private static void CopyPicFormatOption(PicFormatOption source, PicFormatOption target)
	{
		if (target.Type != source.Type)
		{
			target.Type = source.Type;
		}
		if (target.Scale != source.Scale)
		{
			target.Scale = source.Scale;
		}
		if (target.Left != source.Left)
		{
			target.Left = source.Left;
		}
		if (target.Top != source.Top)
		{
			target.Top = source.Top;
		}
		if (target.Bottom != source.Bottom)
		{
			target.Bottom = source.Bottom;
		}
		if (target.Right != source.Right)
		{
			target.Right = source.Right;
		}
	}

	/// <summary>
	/// Offsets, scales, mirroring and alignment are copied field by field onto the new tile option.
	/// </summary>
	private static void CopyTilePicOption(TilePicOption source, TilePicOption target)
	{
		if (target.OffsetX != source.OffsetX)
		{
			target.OffsetX = source.OffsetX;
		}
		if (target.OffsetY != source.OffsetY)
		{
			target.OffsetY = source.OffsetY;
		}
		if (target.ScaleX != source.ScaleX)
		{
			target.ScaleX = source.ScaleX;
		}
		if (target.ScaleY != source.ScaleY)
		{
			target.ScaleY = source.ScaleY;
		}
		if (target.MirrorType != source.MirrorType)
		{
			target.MirrorType = source.MirrorType;
		}
		if (target.AlignmentType != source.AlignmentType)
		{
			target.AlignmentType = source.AlignmentType;
		}
	}

	/// <summary>
	/// Background and foreground colors use the same ARGB comparison as the line and solid colors,
	/// and each side's transparency is copied separately.
	/// </summary>
	private static void CopyPatternFill(PatternFill source, PatternFill target)
	{
		if (target.Pattern != source.Pattern)
		{
			target.Pattern = source.Pattern;
		}
		if (ColorHelper.ToArgb(target.BackgroundColor) != ColorHelper.ToArgb(source.BackgroundColor))
		{
			target.BackgroundColor = source.BackgroundColor;
		}
		if (ColorHelper.ToArgb(target.ForegroundColor) != ColorHelper.ToArgb(source.ForegroundColor))
		{
			target.ForegroundColor = source.ForegroundColor;
		}
		if (target.ForeTransparency != source.ForeTransparency)
		{
			target.ForeTransparency = source.ForeTransparency;
		}
		if (target.BackTransparency != source.BackTransparency)
		{
			target.BackTransparency = source.BackTransparency;
		}
	}
}
